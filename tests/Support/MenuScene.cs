using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ElnoDex.Tests
{
    /// <summary>
    /// The menus: the host with the start, the prefabs of the title, stage icon, lock view, sample
    /// and yes/no dialog, and the main menu canvas, which no factory makes, so the scene holds it
    /// from the start. The builders are static so that puzzle-screen tests can add the menu too.
    /// </summary>
    public abstract class MenuScene : GameTest
    {
        protected readonly GameObject script;
        protected readonly GameObject main;

        protected MenuScene()
        {
            script = BuildHost();
            script.AddComponent<GameStarter>();
            MenuPrefabs();
            main = MainCanvas();
        }

        internal static void MenuPrefabs()
        {
            Prefab("CanvasTitle", root =>
            {
                Child(root, "AutoSavePanel", typeof(Image), typeof(Button), typeof(AutoSavePanel));
                root.AddComponent<CanvasTitleScript>();
            });
            Prefab("stageIcon", root =>
            {
                var bg = Child(root, "ImageBg", typeof(Image));
                var picture = Child(root, "ImageStage", typeof(Image), typeof(StageIconImage));
                var icon = root.AddComponent<StageIcon>();
                Set(icon, "imageBackGround", bg.GetComponent<Image>());
                Set(icon, "imageStage", picture.GetComponent<Image>());
                Set(icon, "buttonPieces", new[] { "ButtonPiece1", "ButtonPiece2", "ButtonPiece3" }.Select(n => PieceButton(root, n)).ToArray());
                Set(icon, "buttonPiecesJam", new[] { "ButtonJamPiece1", "ButtonJamPiece2", "ButtonJamPiece3" }.Select(n => PieceButton(root, n)).ToArray());
                Set(icon, "buttonJam", PieceButton(root, "ButtonJam"));
            });
            Prefab("RequiredIkemenPointView", root =>
            {
                Child(root, "JamPointText", typeof(Text));
                root.AddComponent<RequiredJamPointTextView>();
            });
            Prefab("CanvasSample", root =>
            {
                Child(root, "ImagePicture", typeof(RawImage));
                Child(root, "ButtonBack", typeof(Image), typeof(Button));
                root.AddComponent<CanvasSampleScript>();
            });
            if (Resources.Load("Prefabs/YesNoDialog") == null)
            {
                Prefab("YesNoDialog", root =>
                {
                    root.tag = "Dialog";
                    Child(root, "ImageText", typeof(Image));
                    Child(root, "ButtonYes", typeof(Image), typeof(Button));
                    Child(root, "ButtonNo", typeof(Image), typeof(Button));
                });
            }
        }

        /// <summary>
        /// "CanvasMain" with the doors, the tabs in a group, the quit button and the subcanvases,
        /// scaled like a camera canvas (0.01 world units a unit). Built inactive, then shown, so
        /// every script wakes with its children and fields in place.
        /// </summary>
        internal static GameObject MainCanvas()
        {
            var main = new GameObject("CanvasMain");
            main.SetActive(false);
            main.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            main.AddComponent<CanvasScaler>().referenceResolution = Consts.screenSize;
            var doors = new[] { "DoorLeftInside", "DoorLeftOutside", "DoorRightInside", "DoorRightOutside" }.Select(n => Child(main, n)).ToArray();
            var tabs = Child(main, "Tabs", typeof(BCToggleGroup));
            Child(main, "ButtonQuit", typeof(Image), typeof(Button));

            var select = Child(main, "CanvasSelectStage");
            Child(select, "StageIconPanel", typeof(StageIconPanel));
            Child(select, "ButtonChangePage", typeof(Image), typeof(Button));
            select.AddComponent<CanvasSelectStageScript>();

            var gallery = Child(main, "CanvasGallery");
            var galleryScript = gallery.AddComponent<CanvasGalleryScript>();
            foreach (var field in new[] { "imageInfoWindow", "imageInfoIcon", "imageLogo", "imagePuzzle" })
                Set(galleryScript, field, Child(gallery, field, typeof(Image)).GetComponent<Image>());
            foreach (var field in new[] { "textDescription", "textTitle", "textTime60", "textTime240", "textTime350", "textJamTime60", "textJamTime240", "textJamTime350", "textJamScore60", "textJamScore240", "textJamScore350" })
                Set(galleryScript, field, Child(gallery, field, typeof(Text)).GetComponent<Text>());
            var arrows = Child(main, "CanvasGalleryArrows");
            Child(arrows, "ButtonPrev", typeof(Image), typeof(Button));
            Child(arrows, "ButtonNext", typeof(Image), typeof(Button));
            arrows.AddComponent<CanvasGalleryArrowsScript>();

            var option = Child(main, "CanvasOption");
            var settings = Child(option, "CanvasSettings");
            Radio<RadioButtonFullScreenScript>(settings, "RadioFullScreen");
            Radio<RadioButtonBgmScript>(settings, "RadioBgm");
            Radio<RadioButtonSeScript>(settings, "RadioSe");
            var music = Child(settings, "RadioMusic");
            Set(music.AddComponent<RadioButtonMusicScript>(), "toggles", new[] { "Toggle1", "Toggle2", "Toggle3" }.Select(n => Toggle(music, n, null)).ToArray());
            option.AddComponent<CanvasOptionScript>();

            var quit = Child(main, "CanvasQuit", typeof(CanvasGroup));
            Child(quit, "ButtonYes", typeof(Image), typeof(Button));
            Child(quit, "ButtonNo", typeof(Image), typeof(Button));
            quit.AddComponent<CanvasQuitScript>();

            var menu = main.AddComponent<CanvasMainScript>();
            var group = tabs.GetComponent<BCToggleGroup>();
            Set(menu, "doors", doors);
            Set(menu, "toggleStageSelect", Toggle(tabs, "ToggleStageSelect", group));
            Set(menu, "toggleGallery", Toggle(tabs, "ToggleGallery", group));
            Set(menu, "toggleOption", Toggle(tabs, "ToggleOption", group));
            Set(menu, "useDoor", true);
            main.SetActive(true);
            return main;
        }

        /// <summary>A piece button with the art whose cleared variants ("...c") are shipped.</summary>
        private static Button PieceButton(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.AddComponent<Image>().sprite = Art("btn_piece_0");
            var button = go.AddComponent<Button>();
            button.spriteState = new SpriteState { highlightedSprite = Art("btn_piece_1"), pressedSprite = Art("btn_piece_2"), disabledSprite = Art("btn_piece_1") };
            return button;
        }

        /// <summary>A toggle with the sprites BCToggle rebuilds from their texture names.</summary>
        internal static BCToggle Toggle(GameObject parent, string name, BCToggleGroup group = null)
        {
            var go = Child(parent, name);
            go.AddComponent<Image>().sprite = Art("btn_opt_0");
            var toggle = go.AddComponent<BCToggle>();
            toggle.spriteState = new SpriteState { highlightedSprite = Art("btn_opt_1"), pressedSprite = Art("btn_opt_2"), disabledSprite = Art("btn_opt_1") };
            Set(toggle, "_parentGroup", group);
            return toggle;
        }

        /// <summary>An on/off switch: two grouped toggles "ToggleOn" and "ToggleOff" and its script.</summary>
        private static void Radio<T>(GameObject parent, string name) where T : Component
        {
            var go = Child(parent, name, typeof(BCToggleGroup));
            var group = go.GetComponent<BCToggleGroup>();
            var on = Toggle(go, "ToggleOn", group);
            var off = Toggle(go, "ToggleOff", group);
            var radio = go.AddComponent<T>();
            Set(radio, "toggleOn", on);
            Set(radio, "toggleOff", off);
        }

        /// <summary>A part of the main menu by its path, e.g. "Tabs/ToggleGallery".</summary>
        protected GameObject Part(string path)
        {
            return main.transform.FindChild(path).gameObject;
        }

        protected static CanvasManager.CANVAS_TYPE Current
        {
            get { return CanvasManager.GetInstance().currentType; }
        }

        /// <summary>The start opens the title; the main menu is then changed to directly.</summary>
        protected void OpenMenu()
        {
            Frames(1);
            Settle(main);
            CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.MAIN);
            Settle(main);
        }

        /// <summary>
        /// Runs frames until input is back on and no tween moves the doors or fades the quit prompt:
        /// a screen change, door move, page slide or fade has finished.
        /// </summary>
        internal static void Settle(GameObject main)
        {
            Wait(() => EventSystemManager.GetInstance().isEventSystemEnabled && main.GetComponentsInChildren<iTween>().Length == 0);
        }

        internal static void Wait(Func<bool> until, int maxFrames = 600)
        {
            EngineLoop.Run(maxFrames, until);
            Assert.True(until(), "not reached:\n" + string.Join("\n", UnityEngine.Debug.messages));
        }
    }
}
