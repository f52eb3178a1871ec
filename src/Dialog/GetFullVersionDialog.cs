/*
 * Shows a dialog that fades in on Start and, when its link button is clicked, opens the Steam
 * overlay store page of the app whose id is Consts.fullVersionAppId. Appear creates the dialog
 * through its factory and then sets the static isAppear flag, so later calls return at once.
 * Appear also does nothing while the event system manager reports the event system as disabled.
 * The fade-in drives the CanvasGroup alpha from 0 to 1 over 0.3 seconds through iTween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ElnoDex.Factory;
using ElnoDex.Dialog;
using Steamworks;

namespace ElnoDex.Dialog
{
    [RequireComponent(typeof(CanvasGroup))]
    public class GetFullVersionDialog : MonoBehaviour
    {
        System.Action _fadeInFinishedEvent;
        public static bool isAppear = false;

        public static void Appear()
        {
            if (isAppear) { return; }
            if (!EventSystemManager.GetInstance().isEventSystemEnabled) { return; }
            GetFullVersionDialogFactory.GetInstance().Create();
            isAppear = true;
        }

        protected virtual void Awake()
        {
            // Starts as a no-op so FadeInFinishedEvent can call it even when
            // SetFadeInFinishedEvent was never used.
            _fadeInFinishedEvent = () => { };

            // The prefab needs a child named ButtonLink with a Button component.
            gameObject.transform.FindChild("ButtonLink").GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickLinkButton();
            });
        }

        void Start()
        {
            FadeIn();
        }

        void FadeIn()
        {
			// iTween calls UpdateAlpha on each step and FadeInFinishedEvent at the end by method
			// name on this GameObject, so both must stay public with these names.
			Hashtable p = new Hashtable();
			p.Add("from", 0f);
			p.Add("to", 1f);
			p.Add("time", 0.3f);
			p.Add("oncompletetarget", gameObject);
			p.Add("oncomplete", "FadeInFinishedEvent");
			p.Add("onupdate", "UpdateAlpha");

			iTween.ValueTo(gameObject, p);
        }

        public void UpdateAlpha(float value)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = value;
        }

        public void FadeInFinishedEvent()
        {
            _fadeInFinishedEvent();
        }

        public void OnClickLinkButton()
        {
            SteamFriends.ActivateGameOverlayToStore(new AppId_t(Consts.fullVersionAppId), EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
        }

        public void SetFadeInFinishedEvent(System.Action action)
        {
            _fadeInFinishedEvent = action;
        }
    }
}
