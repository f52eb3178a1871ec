/*
 * Base dialog with Yes and No buttons that fades its CanvasGroup in on Start, fades out after an
 * answer and then destroys itself. Five callbacks are hooked through the setters: fade-in
 * finished, Yes or No pressed (run at click time, before the fade-out), and Yes- or No-selected
 * fade-out finished (run just before Destroy). Awake resets every callback to a no-op, so the
 * setters must be called after it; subclasses call them in their Awake override after base.Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ElnoDex.Factory;
using ElnoDex.Repository;

namespace ElnoDex.Dialog
{
    [RequireComponent(typeof(CanvasGroup))]
    public class YesNoDialog : MonoBehaviour
    {
        System.Action _fadeInFinishedEvent;
        System.Action _yesSelectedFadeOutFinishedEvent;
        System.Action _noSelectedFadeOutFinishedEvent;
        System.Action _yesPressedEvent;
        System.Action _noPressedEvent;

        /// <summary>
        /// Only OnClickYes sets this. FadeOutFinishedEvent reads it to pick a callback, so any
        /// fade-out not started by Yes runs the No callback.
        /// </summary>
        bool yesSelected;

        /// <summary>
        /// Latches on the first Yes or No click; after that, clicks are ignored and the fade-in
        /// callback is skipped.
        /// </summary>
        bool isButtonPressed;

        protected virtual void Awake()
        {
            _fadeInFinishedEvent = () => { };
            _yesSelectedFadeOutFinishedEvent = () => { };
            _noSelectedFadeOutFinishedEvent = () => { };
            _yesPressedEvent = () => { };
            _noPressedEvent = () => { };

            yesSelected = false;

            isButtonPressed = false;

            // The prefab needs children named ButtonNo and ButtonYes with Button components.
            gameObject.transform.FindChild("ButtonNo").GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickNo();
            });

            gameObject.transform.FindChild("ButtonYes").GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickYes();
            });
        }

        /// <summary>
        /// Replaces the ImageText child's sprite with one that covers the whole texture named
        /// textImageName, with its pivot at the centre. The as-cast yields null for any texture
        /// that is not a Texture2D.
        /// </summary>
        public void Init(string textImageName)
        {
            Image textImage = transform.FindChild("ImageText").GetComponent<Image>();
            Texture texture = TextureRepository.GetInstance().GetTexture(textImageName);
            textImage.sprite = Sprite.Create(texture as Texture2D, new Rect(0f, 0f, texture.width, texture.height),new Vector2(0.5f,0.5f));
        }

        void Start()
        {
            FadeIn();
        }

        void FadeIn()
        {
			Hashtable p = new Hashtable();
			p.Add("from", 0f);
			p.Add("to", 1f);
			p.Add("time", 0.3f);
			p.Add("oncompletetarget", gameObject);
			p.Add("oncomplete", "FadeInFinishedEvent");
			p.Add("onupdate", "UpdateAlpha");

			iTween.ValueTo(gameObject, p);
		}

	    /// <summary>
	    /// Mirror of FadeIn, from 1 to 0 over 0.3 seconds; at the end iTween calls
	    /// FadeOutFinishedEvent by name.
	    /// </summary>
	    void FadeOut() 
		{
			Hashtable p = new Hashtable();
			p.Add("from", 1f);
			p.Add("to", 0f);
			p.Add("time", 0.3f);
			p.Add("oncompletetarget", gameObject);
			p.Add("oncomplete", "FadeOutFinishedEvent");
			p.Add("onupdate", "UpdateAlpha");

			iTween.ValueTo(gameObject, p);
		}

        public void UpdateAlpha(float value)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = value;
        }

        public void FadeInFinishedEvent()
        {
            // Yes or No pressed during the fade-in has started the fade-out already.
            if (isButtonPressed)
            {
                return;
            }
            _fadeInFinishedEvent();
        }

        public void FadeOutFinishedEvent()
        {
            if (yesSelected)
            {
                _yesSelectedFadeOutFinishedEvent();
            }
            else
            {
                _noSelectedFadeOutFinishedEvent();
            }
            // Destroy comes after the callback, so the callback can still use this dialog's
            // objects.
            Destroy(gameObject);
        }

        public void OnClickYes()
        {
            if (isButtonPressed)
            {
                return;
            }
            isButtonPressed = true;
            yesSelected = true;
            // The pressed callback runs before the fade starts, so its effects happen at click
            // time, not after the fade.
            _yesPressedEvent();
            FadeOut();
        }

        public void OnClickNo()
        {
            if (isButtonPressed)
            {
                return;
            }
            isButtonPressed = true;
            _noPressedEvent();
            FadeOut();
        }

        public void SetFadeInFinishedEvent(System.Action action)
        {
            _fadeInFinishedEvent = action;
        }

        public void SetYesSelectedFadeOutFinishedEvent(System.Action action)
        {
            _yesSelectedFadeOutFinishedEvent = action;
        }

        public void SetNoSelectedFadeOutFinishedEvent(System.Action action)
        {
            _noSelectedFadeOutFinishedEvent = action;
        }

        public void SetYesPressedEvent(System.Action action)
        {
            _yesPressedEvent = action;
        }

        public void SetNoPressedEvent(System.Action action)
        {
            _noPressedEvent = action;
        }
    }
}
