/*
 * Runs the untimed-score (normal) puzzle canvas and mirrors the jam canvas, but without
 * JamModeManager, chains, scoring or game over. ChangedCanvas rebuilds the game only on a new-game
 * request. It restores or discards the saved condition, including whether pieces were grouped, and
 * creates the puzzle, timer display, button art and dialogue lines. StartCanvas always starts the
 * clock. Finishing records the time with a score of 0 and chains effects into the clear canvas.
 * Leaving through a button, or quitting, saves the elapsed time, character and grouping state
 * first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Libs;
using ElnoDex.Model;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository;
using ElnoDex.Service;
using ElnoDex.Libs;

namespace ElnoDex
{
    /// <summary>
    /// The public methods here are the ICanvasPuzzle surface: PuzzleFinished and
    /// GetInputStateManager.
    /// </summary>
    class CanvasPuzzleScript : BaseCanvasScript, ICanvasPuzzle
    {
        int _puzzleId;
        int _stageId;
        PuzzleStatus _puzzleStatus;
        /// <summary>
        /// True while the pieces are grouped. Unlike in the jam canvas, it is also restored from a
        /// saved condition through SetButtonCondition.
        /// </summary>
        bool _sorted;
        Image _sampleButtonImage;
        Image _sortButtonImage;
        Image _settingButtonImage;
        /// <summary>
        /// Limits the first-sort hint effect to the first Sort after each new game.
        /// </summary>
        bool _isFirstSort = true;
        CharacterImage _characterImage;
        Button _sampleButton;
        Button _sortButton;
        Button _settingButton;
        Character _character;
        IInputStateManager _inputStateManager;
        PuzzleBackBoard _backBoard;
        /// <summary>
        /// Read before InjectPuzzleStatus can clear the condition, so a puzzle's first clear is the
        /// only one that marks newly opened puzzles.
        /// </summary>
        bool _alreadyCleared;

        /// <summary>
        /// A null or empty initData, or one without the new-game key, only resumes the current
        /// puzzle. Coming from options replays the stored bgmNo first.
        /// </summary>
        public override void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            if (initData != null && initData.ContainsKey(Consts.KEY_FROM_OPTION)) {

                SoundManager.GetInstance().PlayBgm(bgmNo);
            }

            if (initData == null || initData.Count == 0 || !initData.ContainsKey(Consts.KEY_IS_NEW_GAME)) {

                PuzzleManager.GetInstance().GetPuzzle().Play();
                return;
            }
            // The IDs are taken whenever present, even on a resume. Missing keys keep the earlier
            // values.
            if (initData.ContainsKey(Consts.KEY_PUZZLE_ID)) {

                _puzzleId = (int)initData[Consts.KEY_PUZZLE_ID];
            }

            if (initData.ContainsKey(Consts.KEY_STAGE_ID)) {

                _stageId = (int)initData[Consts.KEY_STAGE_ID];
            }

            if (!(bool)initData[Consts.KEY_IS_NEW_GAME]) {

                PuzzleManager.GetInstance().GetPuzzle().Play();
                return;
            }

            Stage stage = new Stage(_stageId);
            bgmNo = stage.DetermineBGMNo();
            // bgmNo is assigned before the base call, so it already holds this stage's number
            // during that call.
            base.ChangedCanvas(initData);
            PuzzleBackBoardManager.GetInstance().puzzleBackBoard.ChangeImage(stage.PuzzleBackGroundImageName());
            _isFirstSort = true;
            PieceManager.GetInstance().Init();
            // The status is taken with .get and no isEmpty check, so _puzzleId is expected to
            // belong to _stageId.
            _puzzleStatus = stage.FindPuzzleStatus(_puzzleId).get;
            new PieceArea(gameObject);

            // This must run before SetTimeDisplay and SerifManager.SetUp. It may clear the saved
            // condition, and it sets _sorted, the sort art and the character.
            InjectPuzzleStatus(initData, stage);

            PuzzleManager.GetInstance().CreatePuzzle(stage, _puzzleStatus, PuzzleAreaManager.GetInstance().puzzleArea);

            SetTimeDisplay(_puzzleStatus);

            SetupButtonImage(_sampleButtonImage, _sampleButton, "btn_sample" + _stageId.ToString());

            SerifManager.GetInstance().SetUp(GetInputStateManager(), GetComponent<ISerifDisplayManager>(), new NormalSerifSelectLogic(), _characterImage, _character.GetSerifs());
            SerifManager.GetInstance().GameStart();

            // Passes false where the jam canvas passes true.
            EventSePlayer.SwitchSePlayer(false);

            Resources.UnloadUnusedAssets();
        }

        public override void FinishCanvas()
        {
        }

        /// <summary>
        /// Without load data, the condition is cleared and defaults apply: ungrouped, with a random
        /// character. With load data, a saved condition restores both values, and an empty one uses
        /// the defaults.
        /// </summary>
        void InjectPuzzleStatus(Dictionary<string, object> initData, Stage stage)
        {
            _alreadyCleared = _puzzleStatus.IsClear();

            if (!initData.ContainsKey(Consts.KEY_IS_LOAD_DATA) || !(bool)initData[Consts.KEY_IS_LOAD_DATA]) {

                _puzzleStatus.ClearCondition();
                DefaultCondition(stage);
                return;
            }
            var condition = _puzzleStatus.Condition();
            if (condition.isEmpty) {

                DefaultCondition(stage);
            }
            else {
                LoadCondition(condition.get);
            }

        }

        /// <summary>
        /// Unlike the jam canvas, the clock always starts here.
        /// </summary>
        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
            TimeDisplayManager.GetInstance().StartCount();
            AchievementUtil.UnlockAchievementsIfUnlockable();
        }

        /// <summary>
        /// The timer is reset, then given the spec's limit and the saved elapsed seconds, with 0.0
        /// when nothing is saved.
        /// </summary>
        void SetTimeDisplay(PuzzleStatus puzzleStatus)
        {
            TimeDisplayManager.GetInstance().Init();
            var limitSeconds = puzzleStatus.Spec.limit_second;
            var seconds = puzzleStatus.Condition().map<float>(c => c.elapsed_seconds).getOrElse(0.0f);
            TimeDisplayManager.GetInstance().SwitchStrategy(false, transform, new Vector3(230.0f, 500.0f, 0.0f), limitSeconds, seconds);
        }

        void LoadCondition(PuzzleCondition condition)
        {
            SetButtonCondition(condition.spread);
            SetCharacter(CharacterRepository.GetInstance().Find(condition.charcterId));
        }

        void DefaultCondition(Stage stage)
        {
            SetButtonCondition(false);
            SetCharacter(stage.RandomCharacter());
        }

        /// <summary>
        /// Keeps _sorted and the sort art in step. True shows btn_shuffle, so the next press
        /// spreads; false shows btn_group, so the next press groups.
        /// </summary>
        void SetButtonCondition(bool sorted)
        {
            _sorted = sorted;
            if (sorted)
                SetupButtonImage(_sortButtonImage, _sortButton, "btn_shuffle");
            else
                SetupButtonImage(_sortButtonImage, _sortButton, "btn_group");
        }

        protected override void Awake()
        {
            base.Awake();

            new PuzzleArea(gameObject);
            new PuzzleBackGround(gameObject);
            new PuzzleBackBoard(gameObject);

            // Registers this canvas under PUZZLE.
            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.PUZZLE, this);

            SetupButton("ButtonSample", ref _sampleButtonImage, ref _sampleButton);
            SetupButton("ButtonSort", ref _sortButtonImage, ref _sortButton);
            SetupButton("ButtonSetting", ref _settingButtonImage, ref _settingButton);
            // The settings art is fixed, so it is set once here.
            SetupButtonImage(_settingButtonImage, _settingButton, "btn_opt");
        }

        public virtual void Start()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// The names match the button objects found in Awake; any other name is ignored.
        /// </summary>
        public override void onClick(string name)
        {
            switch (name) {
                case "ButtonSort":
                    SortButtonPressed();
                    break;
                case "ButtonSample":
                    GotoSampleCanvas();
                    break;
                case "ButtonSetting":
                    GotoSettingCanvas();
                    break;
            }
        }

        /// <summary>
        /// Sort runs when _sorted is false and Spread when it is true, and the flag flips
        /// afterwards. The sound and dialogue cue fire on every press.
        /// </summary>
        void SortButtonPressed()
        {
            EventSePlayer.currentSePlayer.SortPiece();
            SerifManager.GetInstance().SortButton();
            if (_sorted)
                Spread();
            else
                Sort();
            _sorted = !_sorted;
        }

        void Spread()
        {
            PieceManager.GetInstance().Spread();
            SetupButtonImage(_sortButtonImage, _sortButton, "btn_group");
        }

        void Sort()
        {
            PieceManager.GetInstance().Sort();
            SetupButtonImage(_sortButtonImage, _sortButton, "btn_shuffle");
            // Sorting deletes this puzzle's saved condition by id.
            new SavePuzzleConditionService().Remove(_puzzleStatus.Id);
            if (_isFirstSort) {

                CreateFirstSortEffect();
                _isFirstSort = false;
            }
        }

        void SetupButton(string objectName, ref Image image, ref Button button)
        {
            GameObject buttonObject = GameObject.Find(objectName);
            image = buttonObject.GetComponent<Image>();
            button = buttonObject.GetComponent<Button>();
        }

        /// <summary>
        /// The suffix _0 is normal, _1 is highlighted and disabled, and _2 is pressed. A BCButton
        /// is captured after the new normal sprite is set.
        /// </summary>
        void SetupButtonImage(Image image, Button button, string fileName)
        {
            image.sprite = CreateSprite(fileName + "_0", image);
            SpriteState spriteState = new SpriteState();
            spriteState.highlightedSprite = CreateSprite(fileName + "_1", image);
            spriteState.pressedSprite = CreateSprite(fileName + "_2", image);
            spriteState.disabledSprite = CreateSprite(fileName + "_1", image);
            button.spriteState = spriteState;

            var bcButton = button as BCButton;
            if (bcButton != null) {
                bcButton.CaptureOriginSprite();
            }
        }

        RawImage GetCharacterImage()
        {
            return GameObject.Find("ImageCharacter").GetComponent<RawImage>();
        }

        void SetCharacter(Character character)
        {
            _character = character;
            _characterImage = new CharacterImage(_character, GetCharacterImage());
        }

        void CreateFirstSortEffect()
        {
            ImageDisplayEffect.Create("sign_inside", transform, new Vector3(800.0f, -303.0f, 0.0f));
            ImageDisplayEffect.Create("sign_outside", transform, new Vector3(799.0f, 166.0f, 0.0f));
        }

        /// <summary>
        /// The sprite rect matches the Image's rect and pivot, not the texture's size.
        /// </summary>
        Sprite CreateSprite(string textureName, Image image)
        {
            return Sprite.Create(TextureRepository.GetInstance().GetTexture(textureName) as Texture2D, new Rect(0, 0, image.rectTransform.rect.width, image.rectTransform.rect.height), image.rectTransform.pivot);
        }

        void GotoSampleCanvas()
        {
            var initData = new Dictionary<string, object>();
            initData[Consts.KEY_STAGE_ID] = _stageId;
            ChangeCanvas(CanvasManager.CANVAS_TYPE.SAMPLE,
                new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, initData));
        }

        void GotoSettingCanvas()
        {
            var initData = new Dictionary<string, object>();
            initData[Consts.KEY_STAGE_ID] = _stageId;
            initData[Consts.KEY_PUZZLE_ID] = _puzzleId;
            ChangeCanvas(CanvasManager.CANVAS_TYPE.PAUSE,
                new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, initData));
        }

        /// <summary>
        /// The condition is saved before the timer and puzzle are stopped.
        /// </summary>
        void ChangeCanvas(CanvasManager.CANVAS_TYPE type, ChangeCanvasData changeCanvasData = null)
        {
            SaveCondition();
            TimeDisplayManager.GetInstance().StopCount();
            PuzzleManager.GetInstance().GetPuzzle().Stop();
            CanvasManager.GetInstance().ChangeCanvas(type, changeCanvasData);
        }

        /// <summary>
        /// The timer is not stopped here, so the record takes the elapsed time at this moment,
        /// truncated to whole seconds, with a score of 0.
        /// </summary>
        public void PuzzleFinished()
        {
            EventSystemManager.GetInstance().isEventSystemEnabled = false;

            _puzzleStatus.UpdateRecord((int)TimeDisplayManager.GetInstance().elapsedSecond, 0);
            _puzzleStatus.ClearCondition();

            AchievementUtil.UnlockAchievementsIfUnlockable();

            // The flag was captured when the game was built, so replaying a cleared puzzle marks
            // nothing.
            if (!_alreadyCleared) {
                new MarkNewOpenPuzzleService().Mark(_puzzleStatus);
            }

            CreateFinishEffect();
        }

        void CreateFinishEffect()
        {
            // The highlight runs first, then the completion effect. The switch to CLEAR then
            // carries new-game data, and all piece groups are reparented under the object named by
            // ChangeCanvasEffect.canvasName.
            PieceHighlightEffect.Create(() => {

                CompEffect.Create(PuzzleAreaManager.GetInstance().puzzleArea, () => {

                    var initData = new Dictionary<string, object>();
                    initData[Consts.KEY_PUZZLE_ID] = _puzzleId;
                    initData[Consts.KEY_STAGE_ID] = _stageId;
                    initData[Consts.KEY_IS_NEW_GAME] = true;
                    initData[Consts.KEY_IS_LOAD_DATA] = false;
                    var changeCanvasData = new ChangeCanvasData(ChangeCanvasEffect.Type.PuzzleClear, initData);
                    CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.CLEAR, changeCanvasData);

                    PieceManager.GetInstance().SetAllPieceGroupsParent(GameObject.Find(ChangeCanvasEffect.canvasName).transform);
                });
            });

        }

        // アプリケーション終了時の処理
        void OnApplicationQuit()
        {
            SaveCondition();
        }

        void SaveCondition()
        {
            // Stores no chain or score, unlike the jam canvas. Depends on _puzzleStatus and
            // _character from a new-game ChangedCanvas.
            _puzzleStatus.SaveCondition((int)TimeDisplayManager.GetInstance().elapsedSecond, _character.id, _sorted, GetInputStateManager());
        }

        public IInputStateManager GetInputStateManager()
        {
            // GetComponent is looked up only while the cache is null.
            return _inputStateManager = _inputStateManager ?? GetComponent<NormalInputStateManager>();
        }

        void OnDestroy()
        {
            _sampleButtonImage = null;
            _sortButtonImage = null;
            _settingButtonImage = null;
            _sampleButton = null;
            _sortButton = null;
            _settingButton = null;
        }
    }
}
