/*
 * Shows a red, centred frames-per-second readout on a new Text object. Create adds the counter and
 * calls Init before returning the object; the caller parents it. Update counts frames and
 * refreshes the text about twice a second, using real time so time scaling does not skew the rate.
 */
using ElnoDex.Repository;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex {
    public class FrameRateCounter : MonoBehaviour {
        public static GameObject Create() {
            var textObj = CreateTextObject();
            var counter = textObj.AddComponent<FrameRateCounter>();

            counter.Init(textObj);

            return textObj;
        }

        private static GameObject CreateTextObject() {
            return new GameObject("Text");
        }

        private int _frameCount;
        private float _prevTime;
        private Text _text;

        private void Init(GameObject textObject) {
            InitText(textObject);

            _frameCount = 0;
            _prevTime = Time.realtimeSinceStartup;
        }

        private void InitText(GameObject textObject) {
            _text = textObject.AddComponent<Text>();
            _text.rectTransform.sizeDelta = new Vector2(400.0f, 400.0f);
            _text.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            _text.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            _text.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);
            _text.font = FontRepository.GetInstance().GetSystemFont();
            // Integer division scales the text with the screen, for example 1080 / 30 gives size
            // 36.
            _text.fontSize = Screen.height / 30;
            _text.color = Color.red;
            _text.alignment = TextAnchor.MiddleCenter;
            _text.text = string.Empty;
            _text.raycastTarget = false;
        }

        private void Update() {
            _frameCount++;
            float time = Time.realtimeSinceStartup - _prevTime;

            // The rate is averaged over at least half a second. For example, 31 frames in 0.52 s
            // shows about 59.6fps, and then the count restarts.
            if (time < 0.5f) return;

            _text.text = (_frameCount / time).ToString() + "fps";
            _frameCount = 0;
            _prevTime = Time.realtimeSinceStartup;
        }
    }
}
