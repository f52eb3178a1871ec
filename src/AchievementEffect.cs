/*
 * Shows queued achievement pop-ups. Create builds one UI Image per entry under a canvas and
 * registers it with AchievementEffectManager, which later calls StartEffect on each pop-up in
 * turn. Each pop-up's Run coroutine slides it in from the right along the bottom edge, raises it,
 * then fades its own material out, and sets isFinish at the end. CanCreateNext is the manager's
 * cue to start the next pop-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ElnoDex
{
    [RequireComponent(typeof(Image))]
    public class AchievementEffect : MonoBehaviour
    {
        /// <summary>
        /// Only icon is read here; it becomes the material texture and sets the pop-up's size.
        /// </summary>
        public struct Data
        {
            public readonly string name;
            public readonly string description;
            public readonly Texture icon;

            public Data(string name, string description, Texture icon)
            {
                this.name = name;
                this.description = description;
                this.icon = icon;
            }
        }

        private Image _image;

        private bool _isFinish;

        /// <summary>
        /// Set once Run has finished the horizontal slide and its one-second pause; polled by
        /// AchievementEffectManager.
        /// </summary>
        private bool _canCreateNext;

        /// <summary>
        /// Creates and registers pop-ups but does not start them; RequireComponent makes
        /// AddComponent also add the Image that Init fetches.
        /// </summary>
        public static void Create(List<Data> list,Transform parentCanvas)
        {
            list.ForEach(
                (data) =>
                {
                    GameObject obj = new GameObject("achievementEffect");
                    AchievementEffect effect = obj.AddComponent<AchievementEffect>();
                    effect.Init(data, parentCanvas);
                    AchievementEffectManager.GetInstance().Register(effect);
                }
            );
        }

        void OnDestroy()
        {
            // The material is this pop-up's own, made in InitMaterial.
            Destroy(_image.material);
            _image = null;
        }

        /// <summary>
        /// Parenting runs before InitRectTransform, so the position it writes is local to the
        /// canvas.
        /// </summary>
        void Init(Data data, Transform parentCanvas)
        {
            _image = gameObject.GetComponent<Image>();
            InitMaterial(_image, data.icon);
            InitTransform(_image, parentCanvas);
            InitRectTransform(_image, data.icon);
            _isFinish = false;
        }

        public void StartEffect()
        {
            StartCoroutine(Run());
        }

        public bool CanCreateNext()
        {
            return _canCreateNext;
        }

        IEnumerator Run()
        {
            while(!HorizontalMove())
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.0f);
            // The flag is set after the slide and the pause, so the next pop-up slides into the
            // bottom slot while this one rises above it.
            _canCreateNext = true;
            while(!VerticalMove())
            {
                yield return null;
            }
            yield return new WaitForSeconds(1.0f);
            while(!FadeOut())
            {
                yield return null;
            }

            _isFinish = true;
        }

        bool HorizontalMove()
        {
            Vector3 pos = _image.rectTransform.localPosition;
            // Moves left at 400 units per second until the right edges line up; with screen width
            // 1280 and icon width 256, x goes from 768 to 512 in about 0.64 s.
            pos = new Vector3(pos.x - Time.deltaTime * 400.0f, pos.y, pos.z);
            float horizontalPos = Consts.screenSize.x / 2 - _image.rectTransform.sizeDelta.x / 2;
            bool finished = false;
            if (pos.x <= horizontalPos)
            {
                pos.x = horizontalPos;
                finished = true;
            }
            _image.rectTransform.localPosition = pos;
            return finished;
        }

        bool VerticalMove()
        {
            Vector3 pos = _image.rectTransform.localPosition;
            pos = new Vector3(pos.x, pos.y + Time.deltaTime * 400.0f, pos.z);
            // Stops one icon height above the start: with screen height 720 and icon height 64, y
            // goes from -328 to -264, about 0.16 s at 400 units per second.
            float verticalPos = -Consts.screenSize.y / 2 + _image.rectTransform.sizeDelta.y * 1.5f;
            bool finished = false;
            if (pos.y >= verticalPos)
            {
                pos.y = verticalPos;
                finished = true;
            }
            _image.rectTransform.localPosition = pos;
            return finished;
        }

        bool FadeOut()
        {
            bool finished = false;

            // Alpha drops by one per second of frame time, so an alpha of 1 reaches 0 in about a
            // second; the clamp keeps it from going negative.
            Color col = new Color(_image.material.color.r, _image.material.color.g, _image.material.color.b,_image.material.color.a - Time.deltaTime);
            if (col.a <= 0)
            {
                col.a = 0;
                finished = true;
            }
            _image.material.color = col;
            return finished;
        }
        void InitMaterial(Image image, Texture texture)
        {
            image.material = new Material(Shader.Find("Sprites/Default"));
            image.material.mainTexture = texture;
        }

        void InitTransform(Image image, Transform parentCanvas)
        {
            image.transform.SetParent(parentCanvas);
            // Unity clamps an out-of-range sibling index to the last slot, so the pop-up draws
            // above its siblings.
            image.transform.SetSiblingIndex(9999);
        }

        void InitRectTransform(Image image, Texture texture)
        {
            image.rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
            image.rectTransform.pivot = new Vector2(0.5f, 0.5f);
            image.rectTransform.localScale = Vector2.one;
            // Half the screen size plus or minus half the icon size; a 1280x720 screen and a
            // 256x64 icon give (768, -328).
            image.rectTransform.localPosition = new Vector3(Consts.screenSize.x / 2 + image.rectTransform.sizeDelta.x / 2,
                -Consts.screenSize.y / 2 + image.rectTransform.sizeDelta.y / 2, 0);
        }

        public bool isFinish
        {
            get { return _isFinish; }
        }
    }
}
