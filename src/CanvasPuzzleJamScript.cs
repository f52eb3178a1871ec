/*
 * Runs the timed jam-mode puzzle canvas. ChangedCanvas fully rebuilds the game only when asked for
 * a new game: it loads the stage, restores or discards the saved condition, creates the puzzle,
 * hands the condition to JamModeManager, and sets up the timer, button art and dialogue lines. Any
 * other entry just resumes the existing puzzle. Each frame Update advances JamModeManager and
 * checks for time-up; GameOver then records the result and opens a dialog that either returns to
 * the main canvas or restarts this canvas. Finishing the puzzle records the score and chains
 * effects into the clear canvas, while leaving for the sample or settings canvas, or quitting,
 * saves the condition first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Libs;
using ElnoDex.Dialog;
using ElnoDex.Model;
using ElnoDex.Model.SaveData;
using ElnoDex.Factory;
using ElnoDex.Repository;
using ElnoDex.Service;
using ElnoDex.Libs;

namespace ElnoDex
{
    /// <summary>
    /// The public methods here are the ICanvasPuzzle surface: PuzzleFinished, GetScoreDisplay,
    /// GetChainDisplay and GetInputStateManager.
    /// </summary>
    public class CanvasPuzzleJamScript : BaseCanvasScript, ICanvasPuzzle
    {
        int _puzzleId;
        int _stageId;
        PuzzleStatus _puzzleStatus;
        /// <summary>
        /// True while the pieces are grouped. SortButtonPressed reads it to choose Sort or Spread
        /// and then flips it, and SaveCondition stores it.
        /// </summary>
        bool _sorted;
        Image _sampleButtonImage;
        Image _sortButtonImage;
        Image _settingButtonImage;
        CharacterImage _characterImage;
        Button _sampleButton;
        Button _sortButton;
        Button _settingButton;
        Character _character;
        /// <summary>
        /// Read before InjectPuzzleStatus can clear the condition, so PuzzleFinished marks newly
        /// opened puzzles only on a first clear.
        /// </summary>
        bool _alreadyCleared;
        /// <summary>
        /// Keeps GameOver to a single run per game, because the time-up flag stays true on every
        /// later frame. Each new game resets it.
        /// </summary>
        bool _gameOvered;
        /// <summary>
        /// Limits the first-sort hint effect to the first Sort after each new game.
        /// </summary>
        bool _isFirstSort = true;
        /// <summary>
        /// Filled lazily by GetInputStateManager and reused after that.
        /// </summary>
        IInputStateManager _inputStateManager;

        /// <summary>
        /// When coming back from options, the stored bgmNo is replayed. A null or empty initData,
        /// or one without the new-game key, only resumes the current puzzle and leaves every field
        /// as it was.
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
            // The IDs are read before the new-game flag is checked, so a resume that carries IDs
            // still overwrites them. Missing keys keep the earlier values.
            if (initData.ContainsKey(Consts.KEY_PUZZLE_ID)) {

                _puzzleId = (int)initData[Consts.KEY_PUZZLE_ID];
            }

            if (initData.ContainsKey(Consts.KEY_STAGE_ID)) {

                _stageId = (int)initData[Consts.KEY_STAGE_ID];
            }

            // The key is present but false: the puzzle resumes without a rebuild.
            if (!(bool)initData[Consts.KEY_IS_NEW_GAME]) {

                PuzzleManager.GetInstance().GetPuzzle().Play();
                return;
            }

            // bgmNo is assigned before the base call, so it already holds this stage's number
            // during that call.
            Stage stage = new Stage(_stageId);
            bgmNo = stage.DetermineBGMNo();
            base.ChangedCanvas(initData);
            PuzzleBackBoardManager.GetInstance().puzzleBackBoard.ChangeImage(stage.PuzzleBackGroundImageName());
            _isFirstSort = true;
            _gameOvered = false;
            PieceManager.GetInstance().Init();
            // The status is taken with .get and no isEmpty check, so _puzzleId is expected to
            // belong to _stageId.
            _puzzleStatus = stage.FindPuzzleStatus(_puzzleId).get;
            new PieceArea(gameObject);

            // This must run before SetTimeDisplay, SetCondition and SerifManager.SetUp. It may
            // clear the saved condition those read, and it sets _character and _characterImage,
            // which the dialogue setup uses.
            InjectPuzzleStatus(initData, stage);

            PuzzleManager.GetInstance().CreatePuzzle(stage, _puzzleStatus, PuzzleAreaManager.GetInstance().puzzleArea);

            // Receives the saved condition, which is empty after a fresh start because
            // InjectPuzzleStatus cleared it.
            JamModeManager.GetInstance().SetCondition(_puzzleStatus.Condition());

            SetTimeDisplay(_puzzleStatus);

            // The sample art depends on the stage. For stage 3, for example, it loads
            // btn_sample3_0, btn_sample3_1 and btn_sample3_2.
            SetupButtonImage(_sampleButtonImage, _sampleButton, "btn_sample" + _stageId.ToString());

            SerifManager.GetInstance().SetUp(GetInputStateManager(), GetComponent<ISerifDisplayManager>(), new JamSerifSelectLogic(), _characterImage, _character.GetSerifs());
            SerifManager.GetInstance().GameStart();

            // Passes true where the normal puzzle canvas passes false.
            EventSePlayer.SwitchSePlayer(true);

            // Runs last, after the new game's objects are built.
            Resources.UnloadUnusedAssets();
        }

        public override void FinishCanvas()
        {
        }

        /// <summary>
        /// Without KEY_IS_LOAD_DATA, or with it false, the saved condition is discarded and a
        /// random stage character is chosen. With it true, a saved condition supplies the
        /// character, and an empty one falls back to the random choice.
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
        /// The clock starts here only if a saved condition exists with a nonzero score. A fresh
        /// game has an empty condition, so it does not start here, and neither does a resume at
        /// score 0.
        /// </summary>
        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
            var condition = _puzzleStatus.Condition();
            if (!condition.isEmpty && condition.get.score != 0) {
                TimeDisplayManager.GetInstance().StartCount();
            }

            AchievementUtil.UnlockAchievementsIfUnlockable();
        }

        /// <summary>
        /// The timer is reset, then given the spec's limit and the saved elapsed seconds. With no
        /// saved condition it starts from 0.0; a condition saved at 42 seconds resumes from 42.
        /// </summary>
        void SetTimeDisplay(PuzzleStatus puzzleStatus)
        {
            TimeDisplayManager.GetInstance().Init();
            var limitSeconds = puzzleStatus.Spec.limit_second;
            var seconds = puzzleStatus.Condition().map<float>(c => c.elapsed_seconds).getOrElse(0.0f);
            TimeDisplayManager.GetInstance().SwitchStrategy(true, transform, new Vector3(-680.0f, 500.0f, 0.0f), limitSeconds, seconds);
        }

        /// <summary>
        /// Each call creates a new display at a fixed offset on this canvas; nothing is cached.
        /// </summary>
        public PuzzleScoreDisplay GetScoreDisplay()
        {
            return PuzzleScoreDisplay.Create(transform, new Vector3(-180.0f, 540.0f, 0.0f));
        }

        public ChainDisplay GetChainDisplay()
        {
            return ChainDisplay.Create(transform, new Vector3(440.0f, 460.0f, 0.0f));
        }

        /// <summary>
        /// Only the saved character id is restored here.
        /// </summary>
        void LoadCondition(PuzzleCondition condition)
        {
            SetCharacter(CharacterRepository.GetInstance().Find(condition.charcterId));
        }

        void DefaultCondition(Stage stage)
        {
            SetCharacter(stage.RandomCharacter());
        }

        /// <summary>
        /// Builds the shared area objects and registers this canvas as PUZZLE_JAM once per object
        /// lifetime.
        /// </summary>
        protected override void Awake()
        {
            // The area, background and back-board objects are constructed against this canvas's
            // GameObject before registration.
            base.Awake();

            new PuzzleArea(gameObject);
            new PuzzleBackGround(gameObject);
            new PuzzleBackBoard(gameObject);

            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.PUZZLE_JAM, this);

            // The buttons are found by scene object name. A missing object leaves GameObject.Find
            // returning null, and GetComponent then throws.
            SetupButton("ButtonSample", ref _sampleButtonImage, ref _sampleButton);
            SetupButton("ButtonSort", ref _sortButtonImage, ref _sortButton);
            SetupButton("ButtonSetting", ref _settingButtonImage, ref _settingButton);
            // The settings art never changes, so it is set once here; the sample and sort art are
            // set later.
            SetupButtonImage(_settingButtonImage, _settingButton, "btn_opt");

            JamModeManager.GetInstance().SetupCanvas(this);
        }

        public virtual void Start()
        {
        }

        public void Update()
        {
            // JamModeManager advances before the time-up check on every frame.
            JamModeManager.GetInstance().Update();
            RunTimeUpIfNeeded();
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
        /// The sound and dialogue cue fire on every press. Sort runs when _sorted is false and
        /// Spread when it is true, and the flag flips afterwards.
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
            // The button keeps the btn_group art until the next Sort replaces it.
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

        /// <summary>
        /// The ref parameters write straight into the caller's button fields.
        /// </summary>
        void SetupButton(string objectName, ref Image image, ref Button button)
        {
            GameObject buttonObject = GameObject.Find(objectName);
            image = buttonObject.GetComponent<Image>();
            button = buttonObject.GetComponent<Button>();
        }

        /// <summary>
        /// Textures are named fileName plus a suffix: _0 is normal, _1 is highlighted and disabled,
        /// _2 is pressed. "btn_opt", for example, loads btn_opt_0, btn_opt_1 and btn_opt_2. A
        /// BCButton is captured only after the new normal sprite is in place.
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
            ImageDisplayEffect.Create("sign_inside", transform, new Vector3(538.0f, 486.0f, 0.0f));
            ImageDisplayEffect.Create("sign_outside", transform, new Vector3(-248.0f, 486.0f, 0.0f));
        }

        /// <summary>
        /// The sprite rect matches the Image's rect, not the texture's size, and uses the Image's
        /// pivot. A 200x80 button, for example, gets the rect (0, 0, 200, 80).
        /// </summary>
        Sprite CreateSprite(string textureName, Image image)
        {
            return Sprite.Create(TextureRepository.GetInstance().GetTexture(textureName) as Texture2D, new Rect(0, 0, image.rectTransform.rect.width, image.rectTransform.rect.height), image.rectTransform.pivot);
        }

        void RunTimeUpIfNeeded()
        {
            // It proceeds only when time is up and GameOver has not run yet for this game.
            if (!TimeDisplayManager.GetInstance().isTimeUp || _gameOvered) {
                return;
            }

            GameOver();
        }

        void GameOver()
        {
            // The flag is set first, so the frames that follow skip this. Input stays disabled
            // until a dialog button turns it back on.
            _gameOvered = true;

            GetInputStateManager().SetEnabled(false);
            SoundManager.GetInstance().PlaySe(SoundManager.SE_TYPE.JAM_GAME_OVER);
            SoundManager.GetInstance().FadeBgm(fade: false, seconds: 1.0f);

            // This takes the same record path as PuzzleFinished, so the saved condition is cleared
            // here as well.
            var scoreDialogStatus = CreateScoreWindowStatusAndUpdateRecord();
            CreateGameOverEffect(scoreDialogStatus);
        }

        void CreateGameOverEffect(ScoreDialogStatus scoreDialogStatus)
        {
            var dialog = new GameOverDialogFactory().Create();
            SetGameOverDialogOnClickSelectStageButtonEvent(dialog);
            SetGameOverDialogRestartButtonEvent(dialog);
            SetGameOverDialogMoveImageFinishedEvent(dialog, scoreDialogStatus);
        }

        /// <summary>
        /// Stops the puzzle, goes to MAIN, turns back on the input that GameOver disabled, and
        /// destroys the dialog.
        /// </summary>
        void SetGameOverDialogOnClickSelectStageButtonEvent(GameOverDialog dialog)
        {
            dialog.onClickSelectStageButton = () => {
                PuzzleManager.GetInstance().GetPuzzle().Stop();
                CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.MAIN,
                    new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut));
                GetInputStateManager().SetEnabled(true);
                Destroy(dialog.gameObject);
            };
        }

        /// <summary>
        /// Re-enters this canvas type with new-game set and load-data cleared. ChangedCanvas then
        /// rebuilds the game with a fresh condition and a random character.
        /// </summary>
        void SetGameOverDialogRestartButtonEvent(GameOverDialog dialog)
        {
            dialog.onClickRestartButton = () => {
                PuzzleManager.GetInstance().GetPuzzle().Stop();
                var initData = new Dictionary<string, object>();
                initData[Consts.KEY_PUZZLE_ID] = _puzzleId;
                initData[Consts.KEY_STAGE_ID] = _stageId;
                initData[Consts.KEY_IS_NEW_GAME] = true;
                initData[Consts.KEY_IS_LOAD_DATA] = false;
                CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.PUZZLE_JAM,
                    new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, initData));
                GetInputStateManager().SetEnabled(true);
                Destroy(dialog.gameObject);
            };
        }

        /// <summary>
        /// After the game-over image finishes moving, a score dialog fades in under the game-over
        /// dialog. The dialog's buttons appear only once the score dialog's effect has finished.
        /// </summary>
        void SetGameOverDialogMoveImageFinishedEvent(GameOverDialog dialog, ScoreDialogStatus status)
        {
            dialog.moveImageFinishedEvent = () => {
                var scoreDialog = ScoreDialogFactory.GetInstance().Create(status, dialog.transform);
                scoreDialog.effectFinishedEvent = () => {
                    dialog.ButtonVisible();
                };
                scoreDialog.FadeIn();
            };
        }

        /// <summary>
        /// Going through ChangeCanvas saves the condition and stops the timer and puzzle before the
        /// switch.
        /// </summary>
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
        /// The condition is saved first, while the timer and puzzle are still running.
        /// </summary>
        void ChangeCanvas(CanvasManager.CANVAS_TYPE type, ChangeCanvasData changeCanvasData = null)
        {
            SaveCondition();
            TimeDisplayManager.GetInstance().StopCount();
            PuzzleManager.GetInstance().GetPuzzle().Stop();
            CanvasManager.GetInstance().ChangeCanvas(type, changeCanvasData);
        }

        public void PuzzleFinished()
        {
            // The event system is disabled so no further input reaches the finished puzzle during
            // the effects.
            TimeDisplayManager.GetInstance().StopCount();
            EventSystemManager.GetInstance().isEventSystemEnabled = false;
            StorePlayJamCount();

            var scoreDialogStatus = CreateScoreWindowStatusAndUpdateRecord();

            AchievementUtil.UnlockAchievementsIfUnlockable();
            // The flag was captured when the game was built, so a replay of a cleared puzzle marks
            // nothing.
            if (!_alreadyCleared) {
                new MarkNewOpenPuzzleService().Mark(_puzzleStatus);
            }
            CreateFinishEffect(scoreDialogStatus);
        }

        void StorePlayJamCount()
        {
            // The count is incremented on the object the repository returns.
            var gameSetting = GameSettingRepository.GetInstance().Find();
            gameSetting.PlayJamCount += 1;
        }

        ScoreDialogStatus CreateScoreWindowStatusAndUpdateRecord()
        {
            // FinishStage produces the dialog status before the record is updated. Elapsed time is
            // truncated to whole seconds (61.9 becomes 61), and the condition is cleared so a
            // later load starts fresh.
            ScoreDialogStatus status = JamModeManager.GetInstance().FinishStage(_puzzleId);

            _puzzleStatus.UpdateRecord((int)TimeDisplayManager.GetInstance().elapsedSecond, JamModeManager.GetInstance().currentScore);
            _puzzleStatus.ClearCondition();
            return status;
        }

        void CreateFinishEffect(ScoreDialogStatus scoreDialogStatus)
        {
            // The highlight runs first, then the completion effect. The switch to CLEAR then
            // carries new-game data and the score dialog status, and all piece groups are
            // reparented under the object named by ChangeCanvasEffect.canvasName.
            PieceHighlightEffect.Create(() => {

                CompEffect.Create(PuzzleAreaManager.GetInstance().puzzleArea, () => {

                    var initData = new Dictionary<string, object>();
                    initData[Consts.KEY_PUZZLE_ID] = _puzzleId;
                    initData[Consts.KEY_STAGE_ID] = _stageId;
                    initData[Consts.KEY_IS_NEW_GAME] = true;
                    initData[Consts.KEY_IS_LOAD_DATA] = false;
                    initData[Consts.KEY_SCORE_DIALOG_STATUS] = scoreDialogStatus;
                    var changeCanvasData = new ChangeCanvasData(ChangeCanvasEffect.Type.PuzzleJamClear, initData);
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
            // Depends on _puzzleStatus and _character, which are set only by a new-game
            // ChangedCanvas. Elapsed time is truncated to whole seconds.
            _puzzleStatus.SaveCondition((int)TimeDisplayManager.GetInstance().elapsedSecond, JamModeManager.GetInstance().currentChain, JamModeManager.GetInstance().currentScore, _character.id, _sorted, GetInputStateManager());
        }

        public IInputStateManager GetInputStateManager()
        {
            // GetComponent is looked up only while the cache is null; after that the same
            // component is returned.
            return _inputStateManager = _inputStateManager ?? GetComponent<JamModeInputStateManager>();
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
