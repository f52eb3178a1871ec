/*
 * Runs stage select and the sample view with the real main menu in place of the puzzle fixture's
 * reduced one. Plain rule tests of stages, settings and new-open marks follow. Stage icons are
 * found by position on the select panel, and a locked icon shows a lock or required-points child.
 * Settings, records and open statuses are stored through the repositories before ToMenu, so the
 * menu is built from them.
 */
using System.IO;
using System.Linq;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CanvasType = ElnoDex.CanvasManager.CANVAS_TYPE;

namespace ElnoDex.Tests
{
    /// <summary>Stage select and the sample view, on the real puzzle screens and the real main menu.</summary>
    public class StageSelectTests : PuzzleScene
    {
        /// <summary>
        /// The real main menu canvas built in the constructor; the helpers below search under it.
        /// </summary>
        private readonly GameObject main;

        public StageSelectTests()
        {
            // The main menu takes the place of the puzzle fixture's reduced one.
            var reduced = GameObject.Find("CanvasMain");
            // Unregistered before it is destroyed, so the canvas manager keeps no destroyed
            // canvas. Renamed because Object.Destroy only takes effect at the end of the frame, so
            // a lookup of CanvasMain cannot find it meanwhile.
            CanvasManager.GetInstance().Unregister(reduced.GetComponent<BaseCanvasScript>());
            reduced.name = "Reduced";
            Object.Destroy(reduced);
            MenuScene.MenuPrefabs();
            main = MenuScene.MainCanvas();
            // One frame lets the destroy finish and the new menu start up.
            Frames(1);
        }

        private void ToMenu()
        {
            CanvasManager.GetInstance().ChangeCanvas(CanvasType.MAIN);
            MenuScene.Settle(main);
        }

        private StageIcon Icon(int stageNo)
        {
            // The icons sit on the panel in stage order, so stage n is child n - 1.
            return main.transform.FindChild("CanvasSelectStage/StageIconPanel").GetChild(stageNo - 1).GetComponent<StageIcon>();
        }

        private static bool Locked(StageIcon icon)
        {
            return icon.transform.FindChild("ImageCanNotPlay") != null || icon.transform.FindChild("RequiredIkemenPointView") != null;
        }

        private static GameObject IconButton(StageIcon icon, string button)
        {
            return icon.transform.FindChild(button).gameObject;
        }

        /// <summary>A click on the stage picture, which shows its piece buttons.</summary>
        private static void OpenPieces(StageIcon icon)
        {
            // Sets a left-button release, as a real click would, before the handler runs.
            Input.SetMouseButtonUp(Consts.CLICK_LEFT);
            icon.OnClickPuzzle();
        }

        private void ChangePage()
        {
            Click(main.transform.FindChild("CanvasSelectStage/ButtonChangePage").gameObject);
            MenuScene.Settle(main);
        }

        private static bool IsNew(int puzzleId)
        {
            // Reads the new flag through a fresh repository on the file mapper, so it reflects
            // what is saved.
            return new PuzzleOpenStatusRepository(new global::Libs.JsonMapper<PuzzleOpenStatuses>()).Find(puzzleId).get.new_open;
        }

        [Fact]
        public void StageSelectLocksOpensPagesAndStartsThePuzzleOfAPieceButton()
        {
            // 800 jam points open stages 2 to 9; the clear of puzzle 1 opened jam puzzle 4.
            GameSettingRepository.GetInstance().Find().JamPoint = 800;
            PuzzleRecordRepository.GetInstance().Store(PuzzleRecord.Create(1, 100, 0));
            PuzzleOpenStatusRepository.GetInstance().Store(PuzzleOpenStatus.Create(4, true));
            ToMenu();

            Assert.Equal(Consts.STAGE_MAX, main.GetComponentsInChildren<StageIcon>().Length);
            // Stage 9 sits beyond the first page, at x = 1265.
            Assert.Equal(new Vector3(1265, 137, 0), Icon(9).transform.localPosition);
            Assert.True(Locked(Icon(10)));
            // Stage 10 stays locked and shows the 900 points it needs.
            Assert.Equal("900", Icon(10).transform.FindChild("RequiredIkemenPointView/JamPointText").GetComponent<Text>().text);
            // The first page plays the open effects; stage 9 waits for its page.
            Assert.All(Enumerable.Range(1, 8), n => Assert.False(Locked(Icon(n))));
            Assert.True(Locked(Icon(9)));
            // Showing stage select has cleared puzzle 4's new mark.
            Assert.False(IsNew(4));

            ChangePage();
            // The page change moves stage 9 into view and stage 8 out. The next frame plays stage
            // 9's open effect.
            Assert.True(Icon(9).IsInScreen() && !Icon(8).IsInScreen());
            Frames(1);
            Assert.False(Locked(Icon(9)));
            var opened = JsonUtility.FromJson<StageOpenStatuses>(File.ReadAllText(Path.Combine(saveFolder, "StageOpenStatus")));
            // Stages 2 to 9 are now saved as already opened.
            Assert.Equal(Enumerable.Range(2, 8), opened.statuses.Where(s => s.is_already_opened).Select(s => s.puzzle_id).OrderBy(id => id));

            ChangePage();
            var icon = Icon(1);
            OpenPieces(icon);
            // Stage 1's picture shows three piece buttons and the jam button, but no jam piece
            // button yet.
            Assert.Equal(new[] { true, true, true, true, false }, new[] { "ButtonPiece1", "ButtonPiece2", "ButtonPiece3", "ButtonJam", "ButtonJamPiece1" }.Select(b => IconButton(icon, b).activeSelf));
            Assert.Equal(new[] { "btn_piece_0c", "btn_piece_0" }, new[] { "ButtonPiece1", "ButtonPiece2" }.Select(b => IconButton(icon, b).GetComponent<Image>().sprite.name));
            // OnClick(-1) opens the jam piece buttons, of which only the first is shown here.
            icon.OnClick(-1);
            Assert.Equal(new[] { true, false, false }, new[] { "ButtonJamPiece1", "ButtonJamPiece2", "ButtonJamPiece3" }.Select(b => IconButton(icon, b).activeSelf));
            // A locked stage shows no buttons.
            OpenPieces(Icon(10));
            Assert.False(IconButton(Icon(10), "ButtonPiece1").activeSelf);

            // OnClick(3) starts a jam puzzle: the menu is hidden and the jam canvas is shown.
            icon.OnClick(3);
            Settle();
            Assert.Equal(CanvasType.PUZZLE_JAM, CanvasManager.GetInstance().currentType);
            Assert.False(main.activeSelf);
            Assert.NotNull(Shown("CanvasPuzzleJam"));
            AssertNoErrors();
        }

        [Fact]
        public void APieceButtonResumesAPuzzleLeftWithASavedCondition()
        {
            ToMenu();
            // Button 1 opens a normal puzzle. 150 frames pass two seconds on its clock before
            // leaving saves it as Puzzle2.
            Icon(1).OnClick(1);
            Settle();
            Assert.Equal(CanvasType.PUZZLE, CanvasManager.GetInstance().currentType);
            Frames(150);

            ClickChild(Shown("CanvasPuzzle"), "ButtonSetting");
            Settle();
            ClickChild(Shown("CanvasPause"), "ButtonSelectStage");
            MenuScene.Settle(main);
            Assert.True(File.Exists(Path.Combine(saveFolder, "Puzzle2")));

            Icon(1).OnClick(1);
            Settle();
            // Opening the same button again resumes the saved clock.
            Assert.True(TimeDisplayManager.GetInstance().elapsedSecond >= 2);
            // A puzzle without a saved condition starts from nothing.
            ClickChild(Shown("CanvasPuzzle"), "ButtonSetting");
            Settle();
            ClickChild(Shown("CanvasPause"), "ButtonSelectStage");
            MenuScene.Settle(main);
            Icon(1).OnClick(2);
            Settle();
            Assert.True(TimeDisplayManager.GetInstance().elapsedSecond < 2);
            AssertNoErrors();
        }

        [Fact]
        public void SampleViewShowsThePictureAndBackResumesThePuzzle()
        {
            Open(CanvasType.PUZZLE, PuzzleData(3, 13));
            var puzzle = Shown("CanvasPuzzle");
            var group = FreeGroups[0];
            var position = group.transform.localPosition;
            Frames(60);
            var elapsed = TimeDisplayManager.GetInstance().elapsedSecond;

            ClickChild(puzzle, "ButtonSample");
            Settle();
            var sample = Shown("CanvasSample");
            Assert.Equal(CanvasType.SAMPLE, CanvasManager.GetInstance().currentType);
            // The sample view hides the puzzle canvas without destroying it.
            Assert.False(puzzle.activeSelf);
            Assert.Equal("picture", sample.transform.FindChild("ImagePicture").GetComponent<RawImage>().texture.name);

            ClickChild(sample, "ButtonBack");
            Settle();
            Assert.Equal(CanvasType.PUZZLE, CanvasManager.GetInstance().currentType);
            // Back destroys the sample canvas, which Unity's overloaded == reports as null. It
            // shows the same puzzle object, with its groups untouched.
            Assert.True(puzzle.activeSelf && sample == null);
            Assert.Same(group, FreeGroups[0]);
            Assert.Equal(position, group.transform.localPosition);
            Frames(30);
            // The clock keeps counting after the return.
            Assert.True(TimeDisplayManager.GetInstance().elapsedSecond > elapsed);
            AssertNoErrors();
        }
    }
}

namespace ElnoDex.Tests
{
    /// <summary>The rules of stages, settings and new marks that the menus rest on.</summary>
    public class MenuRuleTests : GameTest
    {
        [Fact]
        public void StageOpensAtItsJamPointsOnceAndShowsInTheGalleryWhenAPuzzleIsCleared()
        {
            var setting = GameSettingRepository.GetInstance().Find();
            // At 99 points stage 2 is neither playable nor new.
            setting.JamPoint = 99;
            var stage = new Stage(2);
            Assert.True(new Stage(1).IsPlayable() && new Stage(1).IsAlreadyOpened());
            Assert.False(stage.IsPlayable() || stage.IsNewOpen());

            // The same Stage follows the saved points and open states.
            setting.JamPoint = 100;
            // At 100 points the same Stage object becomes playable and new, until its opened
            // status is stored.
            Assert.True(stage.IsPlayable() && stage.IsNewOpen());
            StageOpenStatusRepository.GetInstance().Store(StageOpenStatus.Create(2, true));
            Assert.True(stage.IsAlreadyOpened() && !stage.IsNewOpen());

            Assert.False(stage.IsGalleryAvailable());
            // A stored record for puzzle 11 makes stage 2's gallery available, while stage 1, with
            // no record stored here, has none.
            PuzzleRecordRepository.GetInstance().Store(PuzzleRecord.Create(11, 90, 300));
            Assert.True(stage.IsGalleryAvailable());
            Assert.False(new Stage(1).IsGalleryAvailable());
        }

        [Fact]
        public void GameSettingStartsFromTheDefaultsAndStoresEachChangeAtOnce()
        {
            var setting = GameSettingRepository.GetInstance().Find();
            Assert.True(setting.IsDefault);
            // Defaults: bgm and se on, track 1, windowed, and no jam plays or points.
            Assert.Equal((true, true, 1, false, 0, 0), (setting.IsPlayBgm, setting.IsPlaySe, setting.CurrentBgm, setting.IsFullScreen, setting.PlayJamCount, setting.JamPoint));

            setting.PlayJamCount += 1;
            Assert.False(setting.IsDefault);
            setting.JamPoint = 150;
            // What a later run reads from the file.
            var stored = new Model.GameSetting(new UserDataRepository(new global::Libs.JsonMapper<UserData>()));
            Assert.Equal((false, true, 1, 1, 150), (stored.IsDefault, stored.IsPlayBgm, stored.CurrentBgm, stored.PlayJamCount, stored.JamPoint));
        }

        [Fact]
        public void MarkNewOpenMarksOnlyThePuzzlesThatTheClearedOneUnlocks()
        {
            var stage = new Stage(1);
            // Marking from puzzle 2 marks nothing, while marking from puzzle 4 marks only puzzle
            // 5, in memory and in the saved file alike.
            new Service.MarkNewOpenPuzzleService().Mark(stage.FindPuzzleStatus(2).get);
            new Service.MarkNewOpenPuzzleService().Mark(stage.FindPuzzleStatus(4).get);
            Assert.Equal(new[] { 5 }, stage.PuzzleStatuses.Where(s => s.IsNew()).Select(s => s.Id));
            var saved = JsonUtility.FromJson<PuzzleOpenStatuses>(File.ReadAllText(Path.Combine(saveFolder, "PuzzleOpenStatus")));
            Assert.Equal(new[] { 5 }, saved.statuses.Select(s => s.puzzle_id));
        }
    }
}
