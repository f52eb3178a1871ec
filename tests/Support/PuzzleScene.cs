using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElnoDex.Dialog;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ElnoDex.Tests
{
    /// <summary>
    /// The host, the puzzle screens and the screens and dialogs they lead to, with only the children
    /// their scripts look up. Canvas scale 1 at the origin, so a group's local position is its world
    /// position. The puzzle area spans (0,0)-(384,384); the piece area, the puzzle's movable area
    /// and a temp area lie side by side, so a drag may cross from one to the next.
    /// </summary>
    public abstract class PuzzleScene : GameTest
    {
        /// <summary>Where every group sits when placed: the puzzle area's top left.</summary>
        protected static readonly Vector3 Solved = new Vector3(0, 384, 0);

        protected PuzzleScene()
        {
            BuildHost();
            new GameObject("CanvasMain").AddComponent<MainMenu>();
            PuzzleCanvas("CanvasPuzzle", typeof(CanvasPuzzleScript), typeof(NormalInputStateManager), typeof(NormalSerifDisplayManager));
            PuzzleCanvas("CanvasPuzzleJam", typeof(CanvasPuzzleJamScript), typeof(JamModeInputStateManager), typeof(JamSerifDisplayManager));
            SerifDisplay("NormalSerifDisplay", typeof(NormalSerifDisplay));
            SerifDisplay("JamSerifDisplay", typeof(JamSerifDisplay));
            Prefab("CanvasPause", root =>
            {
                Buttons(root, "ButtonBack", "ButtonRestart", "ButtonSelectStage");
                var radio = Child(root, "PauseFullScreenOn");
                var script = radio.AddComponent<RadioButtonFullScreenScript>();
                Set(script, "toggleOn", MenuScene.Toggle(radio, "ToggleOn"));
                Set(script, "toggleOff", MenuScene.Toggle(radio, "ToggleOff"));
                root.AddComponent<CanvasPauseScript>();
            });
            Prefab("CanvasClear", root =>
            {
                Buttons(root, "ButtonRestart", "ButtonSelectStage");
                root.AddComponent<CanvasClearScript>();
            });
            Prefab("YesNoDialog", root =>
            {
                root.AddComponent<CanvasGroup>();
                Buttons(root, "ButtonYes", "ButtonNo");
                Child(root, "ImageText", typeof(Image));
            });
            Prefab("GameOverDialog", root =>
            {
                Buttons(Child(root, "ButtonSet"), "ButtonRestart", "ButtonSelectStage");
                Child(root, "ImageTimeOver", typeof(Image));
                root.AddComponent<GameOverDialog>();
            });
            Prefab("ScoreDialog", root =>
            {
                root.AddComponent<CanvasGroup>();
                foreach (var name in new[] { "remainingTimeText", "scoreText", "highScoreText" })
                    Child(root, name, typeof(Text));
                root.AddComponent<ScoreDialog>();
            });
        }

        private static void PuzzleCanvas(string name, params Type[] scripts)
        {
            Prefab(name, root =>
            {
                root.GetComponent<RectTransform>().sizeDelta = Consts.screenSize;
                var board = Area(root, "ImagePuzzleAreaBackGround", new Vector2(0, 0), new Vector2(384, 384));
                board.AddComponent<Image>();
                board.GetComponent<RectTransform>().pivot = Vector2.zero;
                Area(root, "ImagePuzzleArea", new Vector2(192, 0), new Vector2(500, 1000));
                Area(root, "ImagePieceArea", new Vector2(-358, 0), new Vector2(600, 1000));
                Area(root, "TempPieceArea", new Vector2(692, 0), new Vector2(500, 1000)).tag = "TempPieceArea";
                Area(root, "ImageEdgePiecesPos", new Vector2(-500, 300), new Vector2(128, 128));
                Area(root, "ImageNotEdgePiecesPos", new Vector2(-300, 300), new Vector2(128, 128));
                Child(root, "ImageBackGround", typeof(Image));
                Child(root, "BackBoard", typeof(Image));
                Child(root, "ImageCharacter", typeof(RawImage));
                Buttons(root, "ButtonSample", "ButtonSort", "ButtonSetting");
                foreach (var script in scripts)
                    root.AddComponent(script);
            });
        }

        private static GameObject Area(GameObject parent, string name, Vector2 position, Vector2 size)
        {
            var go = Child(parent, name);
            var rect = go.GetComponent<RectTransform>();
            rect.localPosition = position;
            rect.sizeDelta = size;
            return go;
        }

        private static void SerifDisplay(string name, Type script)
        {
            Prefab(name, root =>
            {
                Child(root, "Text", typeof(Text), typeof(CanvasGroup));
                root.AddComponent(script);
            });
        }

        private static void Buttons(GameObject parent, params string[] names)
        {
            foreach (var name in names)
                Child(parent, name, typeof(Image), typeof(Button));
        }


        /// <summary>The initData stage select passes when a piece button starts a puzzle.</summary>
        protected static Dictionary<string, object> PuzzleData(int stageId, int puzzleId, bool load = false)
        {
            return new Dictionary<string, object>
            {
                [Consts.KEY_PUZZLE_ID] = puzzleId,
                [Consts.KEY_STAGE_ID] = stageId,
                [Consts.KEY_IS_NEW_GAME] = true,
                [Consts.KEY_IS_LOAD_DATA] = load,
            };
        }

        /// <summary>Changes screen as the game does and runs frames until the change has finished.</summary>
        protected static void Open(CanvasManager.CANVAS_TYPE type, Dictionary<string, object> initData = null)
        {
            CanvasManager.GetInstance().ChangeCanvas(type, new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, initData));
            Settle();
        }

        /// <summary>Runs frames until input is on again, i.e. a screen change has finished.</summary>
        protected static void Settle()
        {
            RunUntil(() => EventSystemManager.GetInstance().isEventSystemEnabled);
        }

        protected static void RunUntil(Func<bool> until, int maxFrames = 3000)
        {
            EngineLoop.Run(maxFrames, until);
            Assert.True(until(), "the awaited state was not reached:\n" + string.Join("\n", UnityEngine.Debug.messages));
        }

        /// <summary>The screen is current and its change has finished.</summary>
        protected static bool Showing(CanvasManager.CANVAS_TYPE type)
        {
            return CanvasManager.GetInstance().currentType == type && EventSystemManager.GetInstance().isEventSystemEnabled;
        }

        /// <summary>A save file of the game, read back.</summary>
        protected T SaveFile<T>(string name)
        {
            return JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(saveFolder, name)));
        }

        /// <summary>A shown screen or dialog built from the prefab of that name.</summary>
        protected static GameObject Shown(string prefabName)
        {
            return GameObject.Find(prefabName + "(Clone)");
        }

        protected static void ClickChild(GameObject parent, string name)
        {
            Click(parent.transform.FindChild(name).gameObject);
        }

        protected static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
        }

        protected static List<PieceGroup> FreeGroups
        {
            get { return PieceManager.GetInstance().freePieceGroups; }
        }

        /// <summary>The free group drawn on top, which nothing covers.</summary>
        protected static PieceGroup TopFreeGroup
        {
            get { return FreeGroups.OrderByDescending(g => g.transform.GetSiblingIndex()).First(); }
        }

        protected static PieceGroup GroupOf(int pieceId)
        {
            return PieceManager.GetInstance().AllGroups().First(g => g.ContainsPiece(pieceId));
        }

        protected static bool IsFixed(int pieceId)
        {
            return PieceManager.GetInstance().correctPosPieceGroups.Any(g => g.ContainsPiece(pieceId));
        }

        /// <summary>
        /// A point over the group where no other free group is hit, else where none drawn above it
        /// is (the stacking order is shuffled at random).
        /// </summary>
        private static Vector3 PointOn(PieceGroup group)
        {
            var others = FreeGroups.Where(g => g != group).ToList();
            var above = others.Where(g => g.transform.GetSiblingIndex() > group.transform.GetSiblingIndex()).ToList();
            foreach (var covering in new[] { others, above })
            {
                var boxes = covering.SelectMany(g => g.boundingBoxes).ToList();
                foreach (var box in group.boundingBoxes)
                {
                    for (int dx = -24; dx <= 56; dx += 16)
                    {
                        for (int dy = -24; dy <= 56; dy += 16)
                        {
                            Input.mousePosition = box.rectTransform.position + new Vector3(dx, dy, 0);
                            if (box.IsMouseOver() && !boxes.Any(b => b.IsMouseOver()))
                                return Input.mousePosition;
                        }
                    }
                }
            }
            throw new InvalidOperationException("the group is covered");
        }

        /// <summary>Presses the left button, moves the mouse in a few steps and releases it.</summary>
        private static void Drag(Vector3 from, Vector3 to, int steps = 4)
        {
            Input.mousePosition = from;
            Input.SetMouseButtonDown(Consts.CLICK_LEFT);
            Frames(1);
            for (int i = 1; i <= steps; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, i / (float)steps);
                Frames(1);
            }
            Input.SetMouseButtonUp(Consts.CLICK_LEFT);
            Frames(1);
        }

        /// <summary>Drags the group so that it lands at target (its local position).</summary>
        protected static void DragGroup(PieceGroup group, Vector3 target)
        {
            var from = PointOn(group);
            Drag(from, from + (target - group.transform.localPosition));
        }

        /// <summary>Moves the held jam group to target in a few steps and clicks there.</summary>
        protected static void JamPlace(IInputStateManager input, Vector3 target)
        {
            var from = Input.mousePosition;
            var to = from + (target - input.operatingGroup.get.transform.localPosition);
            for (int i = 1; i <= 3; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, i / 3f);
                Frames(1);
            }
            Input.SetMouseButtonDown(Consts.CLICK_LEFT);
            Frames(1);
            Input.SetMouseButtonUp(Consts.CLICK_LEFT);
            // The release, then the frame that hands the next piece over.
            Frames(2);
        }

        /// <summary>The main menu, reduced to a registered screen: the puzzle screens only return to it.</summary>
        private class MainMenu : BaseCanvasScript
        {
            protected override void Awake()
            {
                base.Awake();
                CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.MAIN, this);
            }

            public override void StartCanvas(Dictionary<string, object> initData = null)
            {
            }

            public override void onClick(string name)
            {
            }
        }
    }
}
