/*
 * Fades a texture in on a UI Image, holds it at full opacity for 1.5 seconds, fades it out and
 * then destroys its own object. Create builds the object, and Init sets up a private transparent
 * material, parents the image and sizes it to the texture in pixels. From then on Update drives
 * the whole animation, and OnDestroy frees the material.
 */
using ElnoDex.Repository;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex {
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(Image))]
    public class ImageDisplayEffect : MonoBehaviour {
        /// <summary>
        /// Fade direction: +1 while appearing, -1 after the hold.
        /// </summary>
        private int _sign = 1;

        public static ImageDisplayEffect Create(string textureName, Transform parent, Vector3 localPos) {
            var o = new GameObject(textureName);
            var effect = o.AddComponent<ImageDisplayEffect>();
            effect.Init(textureName, parent, localPos);
            return effect;
        }

        private Image _image;
        private float _frame;
        private float _alpha;
        private bool _isWaiting = false;

        private void OnDestroy() {
            // The material is this effect's own, made in InitMaterial.
            Destroy(_image.material);
        }

        private void Init(string textureName, Transform parent, Vector3 localPos) {
            _image = GetComponent<Image>();
            _image.raycastTarget = false;
            var texture = TextureRepository.GetInstance().GetTexture(textureName);
            InitMaterial(_image, texture);
            InitTransform(_image, parent);
            InitRectTransform(_image, texture, parent, localPos);
        }


        private void InitMaterial(Image image, Texture texture) {
            image.material = new Material(Shader.Find("Sprites/Default"));
            image.material.mainTexture = texture;
            // Starts fully transparent, so the image is invisible until Update raises the alpha.
            image.material.color = new Color(image.material.color.r, image.material.color.g, image.material.color.b, 0);
        }

        private void InitTransform(Image image, Transform parent) {
            image.transform.SetParent(parent);
            // A large index moves the image after its siblings, so it draws over them.
            image.transform.SetSiblingIndex(9999);
        }

        private void InitRectTransform(Image image, Texture texture, Transform parent, Vector3 localPos) {
            image.rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
            image.rectTransform.pivot = new Vector2(0.5f, 0.5f);
            image.rectTransform.localScale = Vector2.one;
            image.rectTransform.localPosition = localPos;
        }

        private void Update() {
            if (_isWaiting) {
                _frame += Time.deltaTime;
                if (_frame < 1.5f) return;
                _isWaiting = false;
            }
            // Alpha changes by 2 per second, so each fade lasts about 0.5 s. For example, at 60
            // fps each frame adds about 0.033.
            _alpha += Time.deltaTime * 2 * _sign;
            Color color = new Color(_image.material.color.r, _image.material.color.g, _image.material.color.b, _alpha);
            // On reaching full opacity the direction flips and the hold starts. _frame is never
            // reset, which is fine because this happens only once per effect.
            if (color.a >= 1) {
                color.a = 1;
                _sign *= -1;
                _isWaiting = true;
            }
            _image.material.color = color;
            // During the fade-in, _alpha is already above 0 after its first increment, so this
            // destroys the object only once the fade-out reaches 0.
            if(color.a <= 0) {
                Destroy(gameObject);
            }
        }
    }
}
