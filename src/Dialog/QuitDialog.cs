/*
 * Yes/no dialog that asks whether to quit. Time is paused once the fade-in ends, No resumes it,
 * and Yes unloads unused assets, switches to window mode and quits. A static isAppear flag allows
 * one instance at a time and is cleared when the dialog is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoDex.Factory;

namespace ElnoDex.Dialog
{
	public class QuitDialog : YesNoDialog
	{
        public static bool isAppear = false;

	    public static void Appear()
	    {
	        if (isAppear) { return; }
	        if (!EventSystemManager.GetInstance().isEventSystemEnabled) { return; }
	        QuitDialogFactory.GetInstance().Create();
	        isAppear = true;
	    }

        /// <summary>
        /// YesNoDialog destroys its GameObject after the fade-out, which clears the flag so Appear
        /// can open the dialog again.
        /// </summary>
        void OnDestroy()
        {
            isAppear = false;
        }

	    protected override void Awake()
	    {
            base.Awake();
	        // The base class skips this callback if Yes or No was pressed during the fade-in, so
	        // time is not paused after an answer.
	        SetFadeInFinishedEvent(() =>
	        {
                Time.timeScale = 0f;
            });

	        SetYesPressedEvent(() =>
	        {
                Resources.UnloadUnusedAssets();
                ScreenManager.GetInstance().SetWindowMode();
                Application.Quit();
	        });

	        // This runs at click time, before the base class starts the fade-out, so timeScale is
	        // back to 1 while the dialog fades out.
	        SetNoPressedEvent(() =>
	        {
	            Time.timeScale = 1f;
	        });
	    }
	}
}
