using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Stage select subcanvas: the 16 stage icons on two pages of the icon panel. A piece button
    /// starts its puzzle.
    /// </summary>
    internal class CanvasSelectStageScript : SubelementCanvas
    {
        private StageIconPanel _panel;
        private List<StageIcon> _stageIcons;

        void OnEnable()
        {
            bgmNo = 1;
        }

        public override void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            base.ChangedCanvas(initData);
            // The icons are made once and set up again on every visit, so they show the latest
            // records and open states.
            _stageIcons = _stageIcons ?? CreateStageIcons();
            _stageIcons.ForEach(icon => icon.Init());
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
            PlayOpenEffects();
        }

        private List<StageIcon> CreateStageIcons()
        {
            _panel = transform.FindChild("StageIconPanel").GetComponent<StageIconPanel>();
            // Icons that scroll into view get their effects once the page has moved.
            _panel.SetEffectFinishedEvent(PlayOpenEffects);
            var posTable = new StageIconPosTable();
            return Consts.STAGE_MIN.Step(Consts.STAGE_MAX).Select(stageNo =>
            {
                // The right-most column of each page opens its jam pieces to the left, so they
                // stay on screen.
                var icon = StageIcon.Create(stageNo, (stageNo - 1) / 2 % 4 == 3, GetComponent<RectTransform>());
                icon.transform.SetParent(_panel.transform);
                icon.transform.localPosition = posTable.Find(stageNo);
                icon.onClickPieceButton = OnClickPieceButton;
                return icon;
            }).ToList();
        }

        /// <summary>
        /// Only icons on screen are played, so those on the other page keep theirs for later.
        /// </summary>
        private void PlayOpenEffects()
        {
            foreach (var icon in _stageIcons.Where(icon => icon.IsInScreen() && icon.NeedStageUnlockEffect()))
            {
                OpenStage(icon);
            }
            _stageIcons.ForEach(icon => icon.CreatePuzzleReleaseEffectIfNeeded());
        }

        private void OpenStage(StageIcon icon)
        {
            // The lock views that Init put over the icon go, then the open state is saved.
            Destroy(icon.transform.FindChild("ImageCanNotPlay").gameObject);
            Destroy(icon.transform.FindChild("RequiredIkemenPointView").gameObject);
            icon.StageOpened();
        }

        /// <summary>
        /// buttonId is the index of the puzzle in the stage's puzzle list.
        /// </summary>
        private void OnClickPieceButton(int stageNo, int buttonId)
        {
            PuzzleStatus status = new Stage(stageNo).PuzzleStatuses.ElementAt(buttonId);
            var initData = new Dictionary<string, object>();
            initData[Consts.KEY_PUZZLE_ID] = status.Id;
            initData[Consts.KEY_STAGE_ID] = stageNo;
            initData[Consts.KEY_IS_NEW_GAME] = true;
            // A saved condition resumes the puzzle where it was left.
            initData[Consts.KEY_IS_LOAD_DATA] = status.Condition().nonEmpty;
            CanvasManager.GetInstance().ChangeCanvas(
                status.IsJam() ? CanvasManager.CANVAS_TYPE.PUZZLE_JAM : CanvasManager.CANVAS_TYPE.PUZZLE,
                new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, initData));
        }

        public override void onClick(string name)
        {
            switch (name)
            {
                case "ButtonChangePage":
                    _panel.ChangePage();
                    break;
            }
        }
    }
}
