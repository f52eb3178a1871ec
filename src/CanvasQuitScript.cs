/*
 * Handles the quit confirmation window. Yes unloads unused assets, switches to window mode and
 * quits the application, and No runs the handler assigned through onClickQuitNo. Hiding the window
 * resets QuitDialog.isAppear.
 */
using UnityEngine;
using System.Collections.Generic;
using ElnoDex.Dialog;
using ElnoDex.Libs;

namespace ElnoDex
{
    class CanvasQuitScript : SubelementCanvas
    {
        public delegate void OnClickQuitNo();
        OnClickQuitNo _onClickQuitNo;

        public OnClickQuitNo onClickQuitNo
        {
            set
            {
                _onClickQuitNo = value;
            }
        }

        // 終了しちゃうよ WINDOWが隠れた時
        void OnDisable()
        {
            QuitDialog.isAppear = false;
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
        }

        public override void onClick(string name)
        {
            switch (name) {
                case "ButtonYes":
                    Resources.UnloadUnusedAssets();

                    ScreenManager.GetInstance().SetWindowMode();
                    Application.Quit();

                    break;
                case "ButtonNo":
                    // The handler must be assigned before No is clicked, because invoking an unset
                    // delegate throws.
                    _onClickQuitNo();
                    break;
            }
        }
    }
}
