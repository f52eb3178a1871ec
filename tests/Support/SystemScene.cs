using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex.Tests
{
    /// <summary>
    /// Fixture for the system tests (sound, screen, cursor, dialogs): art for buttons and toggles,
    /// the pause canvas with its full-screen switch, and the sound clips, which are engine assets.
    /// </summary>
    public abstract class SystemScene : GameTest
    {
        /// <summary>
        /// A BCButton or BCToggle with the option button art in every state; its Awake runs once it
        /// is set up (under a prefab: in the clone).
        /// </summary>
        protected static T Selectable<T>(GameObject parent, string name, BCToggleGroup group = null) where T : Selectable
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(parent.transform, false);
            go.AddComponent<Image>().sprite = Art("btn_opt_0");
            var selectable = go.AddComponent<T>();
            selectable.spriteState = new SpriteState { highlightedSprite = Art("btn_opt_1"), pressedSprite = Art("btn_opt_2"), disabledSprite = Art("btn_opt_1") };
            if (group != null)
                Set(selectable, "_parentGroup", group);
            go.SetActive(true);
            return selectable;
        }

        /// <summary>Prefab "CanvasPause" with the switch "PauseFullScreenOn" (toggles "ToggleOn", "ToggleOff").</summary>
        protected static void PausePrefab()
        {
            Prefab("CanvasPause", root =>
            {
                root.AddComponent<CanvasPauseScript>();
                var radio = Child(root, "PauseFullScreenOn");
                var on = Selectable<BCToggle>(radio, "ToggleOn");
                var off = Selectable<BCToggle>(radio, "ToggleOff");
                var script = radio.AddComponent<RadioButtonFullScreenScript>();
                Set(script, "toggleOn", on);
                Set(script, "toggleOff", off);
            });
        }

        protected static void Open(CanvasManager.CANVAS_TYPE type)
        {
            CanvasManager.GetInstance().ChangeCanvas(type);
            Frames(3);
        }

        /// <summary>A clip named like its file for each BGM track and SE.</summary>
        protected static void SoundClips()
        {
            for (int i = 0; i < 3; i++)
                Resources.Add("Audios/BGM/bgm" + i, new AudioClip { name = "bgm" + i });
            foreach (var se in Enum.GetNames(typeof(SoundManager.SE_TYPE)).Select(n => n.ToLower()))
                Resources.Add("Audios/SE/" + se, new AudioClip { name = se });
        }

        /// <summary>The BGM and SE sources on "Script", in the order SoundManager adds them.</summary>
        protected static (AudioSource bgm, AudioSource se) Sources(GameObject script)
        {
            var sources = script.GetComponents<AudioSource>();
            return (sources[0], sources[1]);
        }
    }
}
