/*
 * Single-digit UI image: Create makes a new game object with this component and an Image, and
 * UpdateDisplay swaps in the matching sprite from the numset atlas and sizes the rect to it.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoDex.Repository;

namespace ElnoDex
{
    public class NumberDisplay : MonoBehaviour
    {
        RectTransform _rectTransform;
        Image _image;

        public static NumberDisplay Create(string name)
        {
            var newGameObject = new GameObject(name);
            var display = newGameObject.AddComponent<NumberDisplay>();
            // Init runs right after AddComponent, so the Image exists before any UpdateDisplay
            // call.
            display.Init();
            return display;
        }

        void Init()
        {
            //キャンバスにデフォルトで着いているはずのコンポーネントだが
            //作成は別から依頼しているので遅延初期化的なのをした形
            _image = gameObject.AddComponent<Image>();
            // Keeps the digit from catching pointer events meant for elements below it.
            _image.raycastTarget = false;
            // Read after adding the Image, which requires a RectTransform on its game object.
            _rectTransform = gameObject.GetComponent<RectTransform>();
        }

        public void UpdateDisplay(int number)
        {
            // Only 0 to 9 are drawn; anything else returns and leaves the previous digit shown.
            if (number < 0 || 9 < number)
            {
                return;
            }

            // Sprite names are "numset_" plus the digit, so 7 loads numset_7.
            var sprite = AtlasRepository.GetInstance().GetSprite("numset", "numset_" + number);
            _image.sprite = sprite;

            // Size follows the sprite's own pixel rect, so digits of different widths keep their
            // proportions.
            _image.rectTransform.sizeDelta = new Vector2(sprite.rect.width,sprite.rect.height);
        }

        public void Dispose()
        {
            // Unity's overloaded comparison treats a destroyed component as null, so a second
            // Dispose does nothing.
            if (this != null)
            {
                Destroy(this.gameObject);
            }
        }

        void OnDestroy()
        {
            this._image = null;
            this._rectTransform = null;
        }

        public RectTransform rectTransform
        {
            get
            {
                return _rectTransform;
            }
        }

        public Image image
        {
            get
            {
                return _image;
            }
        }
    }
}
