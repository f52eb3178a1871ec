using System.IO;
using System.Linq;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using ExtensionMethods;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CanvasType = ElnoDex.CanvasManager.CANVAS_TYPE;

namespace ElnoDex.Tests
{
    public class StartAndMenuTests : MenuScene
    {
        [Fact]
        public void StartShowsTheTitleAndTheAutoSaveNoticeLeadsToTheMainMenu()
        {
            Frames(1);
            Settle(main);
            var title = GameObject.Find("CanvasTitle(Clone)");
            // The game starts on the title with the main menu hidden.
            Assert.Equal(CanvasType.TITLE, Current);
            Assert.False(main.activeSelf);

            // The panel is wired to its own OnClick; the button hook by name must start no second change.
            var panel = title.transform.FindChild("AutoSavePanel").gameObject;
            // The event system stays on after this click, so it began no canvas change.
            Click(panel);
            Assert.True(EventSystemManager.GetInstance().isEventSystemEnabled);
            panel.GetComponent<AutoSavePanel>().OnClick();
            Settle(main);
            Assert.Equal(CanvasType.MAIN, Current);
            Assert.True(main.activeSelf && Part("CanvasSelectStage").activeSelf);
            // The title canvas is destroyed, not just hidden.
            Assert.True(title == null);
            Assert.Equal(Consts.STAGE_MAX, Part("CanvasSelectStage/StageIconPanel").GetComponentsInChildren<StageIcon>().Length);
            AssertNoErrors();
        }

        private float[] DoorsX()
        {
            // Order: left inside, left outside, right inside, right outside.
            return new[] { "DoorLeftInside", "DoorLeftOutside", "DoorRightInside", "DoorRightOutside" }.Select(n => Part(n).transform.localPosition.x).ToArray();
        }

        private void Press(string tab)
        {
            Click(Part("Tabs/" + tab));
            Settle(main);
        }

        [Fact]
        public void TabsSlideTheDoorsAndSwapTheSubcanvases()
        {
            // A cleared puzzle of stage 2 opens the gallery.
            PuzzleRecordRepository.GetInstance().Store(PuzzleRecord.Create(8, 60, 0));
            OpenMenu();
            var tabs = new[] { "ToggleStageSelect", "ToggleGallery", "ToggleOption" }.Select(n => Part("Tabs/" + n).GetComponent<BCToggle>()).ToArray();
            var canvases = new[] { "CanvasSelectStage", "CanvasGallery", "CanvasOption", "CanvasQuit" }.Select(Part).ToArray();
            Assert.Equal(new[] { true, false, false, false }, canvases.Select(c => c.activeSelf));
            // Door offsets per screen: stage select 1100, gallery 880, option 1200 and the quit
            // prompt 720.
            Assert.Equal(new[] { -1100f, -1100f, 1100f, 1100f }, DoorsX());

            Press("ToggleGallery");
            Assert.Equal(new[] { false, true, false, false }, canvases.Select(c => c.activeSelf));
            Assert.True(Part("CanvasGalleryArrows").activeSelf);
            Assert.Equal(new[] { -880f, -880f, 880f, 880f }, DoorsX());
            Assert.Equal(new[] { false, true, false }, tabs.Select(t => t.isOn));
            // The selected tab cannot be clicked again.
            Assert.Equal(new[] { true, false, true }, tabs.Select(t => t.interactable));

            Press("ToggleOption");
            Assert.Equal(new[] { false, false, true, false }, canvases.Select(c => c.activeSelf));
            Assert.False(Part("CanvasGalleryArrows").activeSelf);
            Assert.Equal(new[] { -1200f, -1200f, 1200f, 1200f }, DoorsX());

            // Back on stage select, a puzzle opened meanwhile plays its release effect once.
            PuzzleOpenStatusRepository.GetInstance().Store(PuzzleOpenStatus.Create(4, true));
            Press("ToggleStageSelect");
            Assert.Equal(new[] { true, false, false, false }, canvases.Select(c => c.activeSelf));
            Assert.Equal(new[] { true, false, false }, tabs.Select(t => t.isOn));
            // Exactly one effect: puzzle 4 plays its release only once.
            Assert.Single(main.GetComponentsInChildren<PuzzleReleaseEffect>());
            AssertNoErrors();
        }

        private string GalleryText(string name)
        {
            return Part("CanvasGallery/" + name).GetComponent<Text>().text;
        }

        [Fact]
        public void GalleryOpensOnceAStageIsCleared_APagePerStage_ArrowsWrapAround()
        {
            OpenMenu();
            // With no cleared stage, the gallery tab is disabled.
            Assert.False(Part("Tabs/ToggleGallery").GetComponent<BCToggle>().interactable);

            // Back from two cleared puzzles: a normal one of stage 2 and a jam one of stage 5.
            PuzzleRecordRepository.GetInstance().Store(PuzzleRecord.Create(8, 3725, 0));
            // 70 seconds is 00:01:10; the score 5000 shows on the jam line.
            PuzzleRecordRepository.GetInstance().Store(PuzzleRecord.Create(28, 70, 5000));
            // Records stored after the menu opened only show once the main canvas is entered
            // again.
            CanvasManager.GetInstance().ChangeCanvas(CanvasType.MAIN);
            Settle(main);
            Press("ToggleGallery");
            Assert.Equal("Stage 2", GalleryText("textTitle"));
            Assert.Equal("Stage 2", GalleryText("textDescription"));
            // A time with no record shows as --:--:--.
            Assert.Equal(("60Pieces --:--:--", "240Pieces 01:02:05"), (GalleryText("textTime60"), GalleryText("textTime240")));
            Assert.Equal(("60Pieces --:--:--", "score -----"), (GalleryText("textJamTime60"), GalleryText("textJamScore60")));
            Assert.Equal("logo", Part("CanvasGallery/imageLogo").GetComponent<Image>().sprite.texture.name);
            Assert.Equal("picture", Part("CanvasGallery/imagePuzzle").GetComponent<Image>().material.mainTexture.name);

            Input.SetMouseButtonUp(Consts.CLICK_LEFT);
            Part("CanvasGallery").GetComponent<CanvasGalleryScript>().OnClickDetailButton();
            Assert.True(Part("CanvasGallery/imageInfoWindow").activeSelf && !Part("CanvasGallery/imageInfoIcon").activeSelf);

            // Select is lazy: the clicks run in order while Assert.Equal enumerates, and a second
            // enumeration would click again.
            var titles = new[] { "ButtonNext", "ButtonNext", "ButtonPrev" }.Select(arrow =>
            {
                Click(Part("CanvasGalleryArrows/" + arrow));
                return GalleryText("textTitle");
            });
            // Only stages 2 and 5 have pages, so Next from stage 5 wraps to stage 2.
            Assert.Equal(new[] { "Stage 5", "Stage 2", "Stage 5" }, titles);
            Assert.Equal(("60Pieces 00:01:10", "score 5000"), (GalleryText("textJamTime60"), GalleryText("textJamScore60")));
            // Turning the page closes the info window.
            Assert.False(Part("CanvasGallery/imageInfoWindow").activeSelf);
            AssertNoErrors();
        }

        private GameObject Switch(string radio, string toggle)
        {
            return Part("CanvasOption/CanvasSettings/" + radio + "/" + toggle);
        }

        private static bool Chosen(GameObject toggle)
        {
            var t = toggle.GetComponent<BCToggle>();
            // The chosen option is on and can't be clicked again.
            return t.isOn && !t.interactable;
        }

        [Fact]
        public void OptionsAreAppliedAndKeptInTheSettingsFile()
        {
            // The clip for selection 2 must be loadable for the check on the playing track.
            Resources.Add("Audios/BGM/bgm2", new AudioClip { name = "bgm2" });
            OpenMenu();
            Press("ToggleOption");
            var sources = script.GetComponents<AudioSource>();
            Assert.True(Chosen(Switch("RadioBgm", "ToggleOn")) && Chosen(Switch("RadioSe", "ToggleOn")));

            Click(Switch("RadioBgm", "ToggleOff"));
            Click(Switch("RadioSe", "ToggleOff"));
            // Index 2 is the third track, which is also what the file stores as the selection.
            RadioButtonMusicScript.GetInstance().ChangeToggle(2);
            // Every stage's puzzles now play the third of its bgm_ids.
            Assert.All(Consts.STAGE_MIN.Step(Consts.STAGE_MAX), id => Assert.Equal(StageSpecRepository.GetInstance().Find(id).get.bgm_ids[2], new Stage(id).DetermineBGMNo()));
            Click(Switch("RadioFullScreen", "ToggleOn"));
            Frames(1);
            // Turning sound off mutes the sources; the music keeps playing under the mute.
            Assert.True(sources[0].mute && sources[1].mute);
            Assert.True(sources[0].isPlaying && sources[0].clip.name == "bgm2");
            Assert.True(Screen.fullScreen);
            var saved = JsonUtility.FromJson<UserData>(File.ReadAllText(Path.Combine(saveFolder, "Settings")));
            Assert.Equal((false, false, 2, true), (saved.bgm, saved.se, saved.selection, saved.fullscreen));

            Click(Switch("RadioBgm", "ToggleOn"));
            Assert.False(sources[0].mute);
            Assert.True(Chosen(Switch("RadioBgm", "ToggleOn")) && !Switch("RadioBgm", "ToggleOff").GetComponent<BCToggle>().isOn);

            // Back on the tab, the switches show what is kept.
            Press("ToggleStageSelect");
            Press("ToggleOption");
            Assert.True(Chosen(Switch("RadioBgm", "ToggleOn")) && Chosen(Switch("RadioSe", "ToggleOff")) && Chosen(Switch("RadioFullScreen", "ToggleOn")));
            // Toggle3 is the chosen track, so it alone is not interactable.
            Assert.Equal(new[] { true, true, false }, new[] { "Toggle1", "Toggle2", "Toggle3" }.Select(n => Switch("RadioMusic", n).GetComponent<BCToggle>().interactable));
            AssertNoErrors();
        }

        [Fact]
        public void HowToPlayPlaysTheMenuMusic()
        {
            Resources.Add("Audios/BGM/bgm1", new AudioClip { name = "bgm1" });
            var howTo = Child(main, "CanvasHowToPlay", typeof(CanvasHowToPlayScript)).GetComponent<CanvasHowToPlayScript>();
            Frames(1);
            // Called directly, as on a change to this canvas.
            howTo.ChangedCanvas();
            Assert.Equal("bgm1", script.GetComponents<AudioSource>()[0].clip.name);
            AssertNoErrors();
        }

        [Fact]
        public void QuitPromptInTheMainMenu_NoClosesIt_YesQuits()
        {
            OpenMenu();
            var quit = Part("CanvasQuit");
            Click(Part("ButtonQuit"));
            Settle(main);
            Assert.True(quit.activeSelf && Part("CanvasSelectStage").activeSelf);
            Assert.Equal(1f, quit.GetComponent<CanvasGroup>().alpha);
            // The prompt opens over stage select and moves the doors to 720.
            Assert.Equal(new[] { -720f, -720f, 720f, 720f }, DoorsX());

            Click(quit.transform.FindChild("ButtonNo").gameObject);
            Settle(main);
            Assert.False(quit.activeSelf);
            Assert.Equal(new[] { -1100f, -1100f, 1100f, 1100f }, DoorsX());
            Assert.False(EngineLoop.quitRequested);

            // Asked from outside (the window's close button), the menu shows its own prompt.
            CanvasManager.GetInstance().QuitApplication();
            Settle(main);
            Assert.True(quit.activeSelf);
            Click(quit.transform.FindChild("ButtonYes").gameObject);
            Assert.True(EngineLoop.quitRequested);
            AssertNoErrors();
        }

        [Fact]
        public void QuitDialogOutsideTheMenuAndTheForcedQuitDialog()
        {
            var force = new GameObject("CanvasForceQuitDialog");
            Child(force, "Text", typeof(Text));
            Child(force, "ButtonYes", typeof(Image), typeof(Button));
            force.AddComponent<CanvasForceQuitDialog>();
            Frames(1);
            Settle(main);
            // The forced-quit dialog hides itself until Display is called.
            Assert.False(force.activeSelf);

            // On the title the quit dialog asks; No goes back and the game runs on.
            CanvasManager.GetInstance().QuitApplication();
            // A second request while one dialog is up adds no other.
            CanvasManager.GetInstance().QuitApplication();
            Frames(30);
            var dialog = Assert.Single(GameObject.FindGameObjectsWithTag("Dialog"));
            Assert.NotNull(dialog.GetComponent<Dialog.QuitDialog>());
            // The game is paused while the dialog is up and resumes after No.
            Assert.Equal(0f, Time.timeScale);
            Click(dialog.transform.FindChild("ButtonNo").gameObject);
            Frames(30);
            Assert.True(dialog == null);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(EngineLoop.quitRequested);

            // No while it still fades in closes it as well.
            CanvasManager.GetInstance().QuitApplication();
            // Only five frames, so the dialog is still fading in.
            Frames(5);
            Click(GameObject.Find("YesNoDialog(Clone)/ButtonNo"));
            Frames(30);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Dialog"));
            Assert.Equal(1f, Time.timeScale);

            CanvasManager.GetInstance().QuitApplication();
            Frames(30);
            Click(GameObject.Find("YesNoDialog(Clone)/ButtonYes"));
            Assert.True(EngineLoop.quitRequested);

            // Reset so the next check shows the forced dialog alone sets it.
            EngineLoop.quitRequested = false;
            CanvasForceQuitDialog.Display("Another copy is running.");
            Assert.True(force.activeSelf);
            Assert.Equal("Another copy is running.", force.transform.FindChild("Text").GetComponent<Text>().text);
            Click(force.transform.FindChild("ButtonYes").gameObject);
            Assert.True(EngineLoop.quitRequested);
            AssertNoErrors();
        }
    }
}
