/*
 * Runs the clear screen canvas, which registers itself with CanvasManager as CLEAR on Start.
 * StartCanvas moves every piece group under this canvas. It then either shows the restart and
 * stage-select buttons at once or, when initData carries a score dialog status, waits one second
 * in a coroutine, builds the dialog, and shows the buttons once its fade-in effect finishes.
 * Either button destroys the dialog, stops the puzzle and switches canvas; ChangedCanvas hides the
 * buttons again.
 */
using System.Collections;
using System.Collections.Generic;
using ElnoDex.Factory;
using ElnoDex.Model;
using Libs;
using UnityEngine;

namespace ElnoDex
{
    internal class CanvasClearScript : BaseCanvasScript
    {
        /// <summary>
        /// Kept so that restarting can hand the same data back to the previous canvas.
        /// </summary>
        private Dictionary<string, object> _initData;
        private GameObject _restartButton;
        private GameObject _selectStageButton;
        /// <summary>
        /// Empty until the dialog exists, so a click before that has nothing to destroy.
        /// </summary>
        private Option<ScoreDialog> _scoreDialog = Option.empty<ScoreDialog>();
        /// <summary>
        /// Seconds accumulated by Wait; reset to zero before each wait starts.
        /// </summary>
        private float _second;
        // Use this for initialization
        private void Start () {
            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.CLEAR, this);
        }

        // Update is called once per frame
        private void Update () {
        }


        /// <summary>
        /// 切り替え元のキャンバスの終了処理
        /// </summary>
        public override void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            SetButtonActive(false);
        }

        /**
         * @name     StartCanvas
         * @desc     開始処理
         * @param    StartCanvas時に受け取るValue ※持ち越したいデータなど
         */
        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
            _initData = initData;
            // ピースの親をキャンバスにする
            PieceManager.GetInstance().SetAllPieceGroupsParent(transform);
            // initData must not be null here because ContainsKey is called on it.
            if (!_initData.ContainsKey(Consts.KEY_SCORE_DIALOG_STATUS))
            {
                SetButtonActive(true);
            }
            else
            {
                _second = 0;
                StartCoroutine(WaitCreateScoreDialog());
            }
        }

        private IEnumerator WaitCreateScoreDialog()
        {
            // Wait adds one frame's deltaTime per call, so at 60 frames per second the loop yields
            // about 60 times before the dialog is built.
            while (!Wait())
            {
                yield return null;
            }
            CreateScoreDialog();
        }

        private bool Wait()
        {
            _second += Time.deltaTime;
            return _second >= 1.0;
        }

        private void CreateScoreDialog()
        {
            // The as cast yields null if the stored value is not a ScoreDialogStatus.
            var status = _initData[Consts.KEY_SCORE_DIALOG_STATUS] as ScoreDialogStatus;
            var dialog = ScoreDialogFactory.GetInstance().Create(status, transform);
            // The buttons stay hidden until the dialog reports that its effect has finished.
            dialog.effectFinishedEvent = () => SetButtonActive(true);
            dialog.FadeIn();

            _scoreDialog = Option.some(dialog);
        }

        private void SetButtonActive(bool isActive)
        {
            restartButton.SetActive(isActive);
            selectStageButton.SetActive(isActive);
        }

        /// <summary>
        /// ボタンが押された時の処理
        /// </summary>
        public override void onClick(string name)
        {
            switch (name)
            {
                case "ButtonRestart":
                    _scoreDialog.forEach((ScoreDialog d) => Destroy(d.gameObject));
                    _scoreDialog = Option.empty<ScoreDialog>();
                    // コルーチンを全部止める
                    PuzzleManager.GetInstance().GetPuzzle().Stop();
                    // _initData is passed back so the previous canvas restarts with the data it
                    // handed over.
                    CanvasManager.GetInstance().ChangeToPrevCanvas(new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, _initData));
                    break;
                case "ButtonSelectStage":
                    _scoreDialog.forEach((ScoreDialog d) => Destroy(d.gameObject));
                    _scoreDialog = Option.empty<ScoreDialog>();
                    // コルーチンを全部止める
                    PuzzleManager.GetInstance().GetPuzzle().Stop();
                    // The main canvas is entered with no carried data.
                    CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.MAIN, new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, null));
                    break;
            }
        }

        private GameObject restartButton
        {
            // Looked up by child name on first use and cached after that.
            get { return _restartButton ?? (_restartButton = transform.FindChild("ButtonRestart").gameObject); }
        }

        private GameObject selectStageButton
        {
            get { return _selectStageButton ?? (_selectStageButton = transform.FindChild("ButtonSelectStage").gameObject); }
        }
    }
}
