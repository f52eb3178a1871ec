/*
 * Checks the host's system behaviour: the full-version dialog, sound, window and full-screen
 * settings, and the mouse cursor. Each test calls BuildHost, adds the prefabs or UI it needs
 * through the SystemScene helpers, runs frames, and then reads back engine state such as screen
 * size, audio sources, store requests or the cursor field. Settings written before BuildHost act
 * as the saved state of an earlier run. Most tests end with AssertNoErrors, so any logged error
 * fails them.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using ElnoDex.Dialog;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository;
using Libs;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace ElnoDex.Tests
{
    public class SystemTests : SystemScene
    {
        /// <summary>
        /// Reads the "Settings" file back through JsonMapper, so the assertions check what was
        /// written to disk rather than the in-memory setting.
        /// </summary>
        private bool SavedFullScreen()
        {
            return new JsonMapper<UserData>().Find(Path.Combine(saveFolder, "Settings")).get.fullscreen;
        }

        [Fact]
        public void FullVersionLinkOpensTheStorePage()
        {
            BuildHost();
            Prefab("GetFullVersionDialog", root =>
            {
                root.tag = "Dialog";
                Child(root, "ButtonLink", typeof(Image), typeof(Button));
            });
            Frames(1);

            // Calling Appear twice and expecting a single tagged dialog checks that a second call
            // adds no copy while one is shown; the 30 frames let its fade-in reach alpha 1.
            GetFullVersionDialog.Appear();
            GetFullVersionDialog.Appear();
            Frames(30);
            var dialogs = GameObject.FindGameObjectsWithTag("Dialog");
            Assert.Single(dialogs);
            Assert.Equal(1f, dialogs[0].GetComponent<CanvasGroup>().alpha);

            Click(dialogs[0].transform.FindChild("ButtonLink").gameObject);
            // Exactly one store request must be made, and it must be for the full-version app id.
            Assert.Equal(new[] { Consts.fullVersionAppId }, SteamFriends.storeRequests.Select(r => r.m_AppId));
            AssertNoErrors();
        }

        [Fact]
        public void SoundFollowsScreensEventsSettingsAndTheRoundEnd()
        {
            // An earlier run turned the SE off.
            GameSettingRepository.GetInstance().Find().IsPlaySe = false;
            // The SE setting is changed before BuildHost, so the sound manager starts with it and
            // the SE source comes up muted while the BGM source does not.
            SoundClips();
            var script = BuildHost();
            PausePrefab();
            Prefab("CanvasTitle", root => root.AddComponent<CanvasTitleScript>());
            var button = Selectable<BCButton>(new GameObject("Canvas"), "Button");
            Frames(1);
            var (bgm, se) = Sources(script);
            Assert.True(se.mute);
            Assert.False(bgm.mute);

            // Opening the pause screen starts track bgm1; the title screen opened next must leave
            // that same clip playing.
            Open(CanvasManager.CANVAS_TYPE.PAUSE);
            Assert.True(bgm.isPlaying);
            Assert.Equal("bgm1", bgm.clip.name);
            // The title has no track of its own (-1): the music goes on.
            Open(CanvasManager.CANVAS_TYPE.TITLE);
            Assert.True(bgm.isPlaying);
            Assert.Equal("bgm1", bgm.clip.name);

            Click(button.gameObject);
            Assert.Equal("decision", se.lastOneShot.name);
            EventSePlayer.currentSePlayer.GrabInPieceArea();
            Assert.Equal("piece_area_catch_release", se.lastOneShot.name);
            // Passing true switches to the jam player, whose Correct plays jam_correct; an
            // unchanged lastOneShot after the next grab is how silence shows.
            EventSePlayer.SwitchSePlayer(true);
            EventSePlayer.currentSePlayer.Correct();
            Assert.Equal("jam_correct", se.lastOneShot.name);
            // Jam mode is silent on grabbing.
            EventSePlayer.currentSePlayer.GrabInPieceArea();
            Assert.Equal("jam_correct", se.lastOneShot.name);

            // The last piece of a round fades the music out over a second.
            SoundManager.GetInstance().FadeBgm(false, 1);
            Frames(70);
            // After the fade the volume is exactly zero and the source is stopped, not merely
            // silent.
            Assert.Equal(0f, bgm.volume);
            Assert.False(bgm.isPlaying);
            AssertNoErrors();
        }

        [Fact]
        public void FirstRunOpensAWindowOf80PercentOfTheMonitor()
        {
            // Fresh save folder; the player starts full screen on its 1920x1080 monitor, as Unity
            // does on a first launch.
            Screen.SetResolution(1920, 1080, true);
            BuildHost();
            Frames(1);
            // 80 percent of 1920x1080 is 1536x864, and the window is not full screen.
            Assert.Equal((1536, 864, false), (Screen.width, Screen.height, Screen.fullScreen));
        }

        [Fact]
        public void FullScreenSwitchAndScreenStayInStep()
        {
            // A later run: the settings are saved and the player reopens the last window.
            GameSettingRepository.GetInstance().Find().IsFullScreen = false;
            // Saved setting is windowed and the window is 1000x700; the first assertion checks
            // that startup keeps this window instead of resizing it.
            Screen.SetResolution(1000, 700, false);
            BuildHost();
            PausePrefab();
            Frames(1);
            Assert.Equal((1000, 700, false), (Screen.width, Screen.height, Screen.fullScreen));

            Open(CanvasManager.CANVAS_TYPE.PAUSE);
            var radio = GameObject.Find("CanvasPause(Clone)").transform.FindChild("PauseFullScreenOn");
            var on = radio.FindChild("ToggleOn").GetComponent<BCToggle>();
            var off = radio.FindChild("ToggleOff").GetComponent<BCToggle>();
            Assert.True(off.isOn && !on.isOn);

            // Turning the switch on goes full screen at the monitor's 1920x1080 and saves the
            // setting at once. The chosen toggle becomes non-interactable while the other one
            // stays clickable.
            Click(on.gameObject);
            Frames(1);
            Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
            Assert.True(on.isOn && !on.interactable && !off.isOn && off.interactable);
            Assert.True(SavedFullScreen());

            // Turning it off must restore the 1000x700 window that was in use before full screen,
            // not a computed size.
            Click(off.gameObject);
            Frames(1);
            Assert.Equal((1000, 700, false), (Screen.width, Screen.height, Screen.fullScreen));
            Assert.True(off.isOn && !on.isOn);
            Assert.False(SavedFullScreen());

            // The screen goes full outside the game (a system key): the switch follows.
            Screen.fullScreen = true;
            Frames(1);
            Assert.True(on.isOn && !off.isOn);
            Assert.True(SavedFullScreen());
            AssertNoErrors();
        }

        private static string CursorShape()
        {
            // The cursor shape is held in the private static field _currentType, and reflection
            // reads its enum name as a string.
            return typeof(MouseCursorManager).GetField("_currentType", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null).ToString();
        }

        [Fact]
        public void CursorTakesTheButtonShapeOverButtonsTogglesAndImages()
        {
            Input.mousePosition = new Vector3(100, 100, 0);
            var script = BuildHost();
            script.AddComponent<MouseCursorManager>();
            var canvas = new GameObject("Canvas");
            var button = Selectable<BCButton>(canvas, "Button");
            var toggle = Selectable<BCToggle>(canvas, "Toggle");
            var image = Child(canvas, "Icon", typeof(TouchableImage)).GetComponent<TouchableImage>();
            Frames(1);
            // The handlers are called directly below, so the event data needs no event system.
            var pointer = new PointerEventData(null);

            // Each of the three kinds must run the same cycle: enter gives onEnterButton, down
            // gives onPointerDown, up returns to onEnterButton, and exit gives free.
            foreach (var ui in new IEventSystemHandler[] { button, toggle, image })
            {
                ((IPointerEnterHandler)ui).OnPointerEnter(pointer);
                Assert.Equal("onEnterButton", CursorShape());
                ((IPointerDownHandler)ui).OnPointerDown(pointer);
                Assert.Equal("onPointerDown", CursorShape());
                ((IPointerUpHandler)ui).OnPointerUp(pointer);
                Assert.Equal("onEnterButton", CursorShape());
                ((IPointerExitHandler)ui).OnPointerExit(pointer);
                Assert.Equal("free", CursorShape());
            }

            // A button hidden under the pointer gets no exit, yet gives the cursor back.
            button.OnPointerEnter(pointer);
            button.gameObject.SetActive(false);
            Assert.Equal("free", CursorShape());
            AssertNoErrors();
        }
    }
}
