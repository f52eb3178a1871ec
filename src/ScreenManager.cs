/*
 * Switches the display between window and full screen, remembering the window size so it can be
 * restored. Start picks the initial size and mode from the game setting. Update keeps the cached
 * state and the full-screen radio button in step with Screen.fullScreen when it changes from
 * elsewhere.
 */
using UnityEngine;

using ElnoDex.Model;
using ElnoDex.Model.Mask;
using ElnoDex.Repository;
using Libs;

namespace ElnoDex
{
    /// <summary>
    /// 画面(描画の領域)を管理する
    /// </summary>
    public class ScreenManager : MonoBehaviour
    {
        /// <summary>
        /// ウインドウモードで起動していた場合のウインドウの大きさを保持しておく
        /// </summary>
        private int prevWidth;
        private int prevHeight;

        private bool isFullScreen;

        private static ScreenManager _instance;

        public static ScreenManager GetInstance()
        {
            // Found by the attachment object name on the first call and cached afterwards.
            return _instance ?? (_instance = GameObject.Find(Consts.ScriptAttachmentObjectName).GetComponent<ScreenManager>());
        }

        void Start()
        {
            GameSetting setting = GameSettingRepository.GetInstance().Find();
            var initial = ScreenSize(setting);
            prevWidth = initial.x;
            prevHeight = initial.y;

            if (setting.IsFullScreen)
                SetFullScreen();
            else
                SetWindowMode();
        }

        void Update()
        {
            var button = RadioButtonFullScreenScript.Current();
            if (button.isEmpty)
                return;

            var r = button.get;
            var currentState = Screen.fullScreen;
            // Acts only when the button disagrees with the screen and the cached flag has not yet
            // seen the new state.
            if (r.IsFullScreen() != currentState)
                if (isFullScreen != currentState)
                {
                    isFullScreen = currentState; // HACK ラジオボタンを動かしてもフルスクリーンにならない場合があるので対処
                    r.UpdateToggleState(currentState); // 外部の影響でスクリーンが変わった場合に対処
                }
        }

        private Point ScreenSize(GameSetting setting)
        {
            // With a default setting the window is 80% of the current resolution; for example,
            // 1920x1080 gives 1536x864 after integer division.
            if (setting.IsDefault)
            {
                var baseSize = Screen.currentResolution;
                return new Point(baseSize.width * 80 / 100, Screen.currentResolution.height * 80 / 100);
            }
            return new Point(Screen.width, Screen.height);
        }

        /// <summary>
        /// ウインドウの表示に切り替える
        /// </summary>
        public void SetWindowMode()
        {
            isFullScreen = false;
            // The flag is set before the early return, so Update's comparison sees the requested
            // mode even when no switch happens.
            if (Screen.fullScreen == false)
            {
                return;
            }

            Screen.fullScreen = false;
            Screen.SetResolution(prevWidth, prevHeight, false);
            RadioButtonFullScreenScript.Current().forEach(r => r.UpdateToggleState(false));
        }

        /// <summary>
        /// フルスクリーンの表示に切り替える
        /// </summary>
        public void SetFullScreen()
        {
            isFullScreen = true;
            if (Screen.fullScreen == true)
            {
                return;
            }

            // Captures the window size before switching, so a later SetWindowMode restores it.
            prevWidth = Screen.width;
            prevHeight = Screen.height;

            Screen.fullScreen = true;
            Resolution resolution = Screen.currentResolution; // HACK 解像度変更可能なゲームにしていないが一応
            // Uses the current display resolution for the full-screen size.
            Screen.SetResolution(
                resolution.width,
                Screen.currentResolution.height,
                true);
            RadioButtonFullScreenScript.Current().forEach(r => r.UpdateToggleState(true));
        }
    }
}
