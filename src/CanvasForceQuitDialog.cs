/*
 * Caches its GameObject and Text child in static fields in Awake, wires the Yes button to unload
 * unused assets, set window mode and quit, then hides itself. Display fills the text and shows the
 * dialog, which works only after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    public class CanvasForceQuitDialog : MonoBehaviour
    {
        private static GameObject _canvas;
        private static Text _text;

        public static void Display(string text)
        {
            _text.text = text;
            _canvas.SetActive(true);
        }

        private void Awake()
        {
            _canvas = gameObject;
            _text = gameObject.transform.FindChild("Text").GetComponent<Text>();

            var button = gameObject.transform.FindChild("ButtonYes").GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                Resources.UnloadUnusedAssets();
                ScreenManager.GetInstance().SetWindowMode();
                Application.Quit();
            }
                );

            _canvas.SetActive(false);
        }
    }
}
