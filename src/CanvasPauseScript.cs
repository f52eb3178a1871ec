/*
 * Pause screen registered as CANVAS_TYPE.PAUSE. On each ChangedCanvas it calls UseThisInstance on
 * its full-screen radio button, and its buttons go back to the previous canvas, open the retry
 * confirmation, or go to the main screen; both switches use a white-in/white-out effect.
 */
using System.Collections.Generic;

using ElnoDex.Dialog;
using ElnoDex.Repository;
using UnityEngine;

namespace ElnoDex
{
    internal class CanvasPauseScript : BaseCanvasScript
    {
        private RadioButtonFullScreenScript _fullScreenScript;
        private RadioButtonFullScreenScript fullScreenScript {
            get {
                return _fullScreenScript ?? (
                    _fullScreenScript = transform.FindChild("PauseFullScreenOn").GetComponent<RadioButtonFullScreenScript>()
                );
            }
        }

        void Start()
        {
            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.PAUSE, this);
        }

        void OnEnable()
        {
            bgmNo = 1;
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
        }

        public override void ChangedCanvas(Dictionary<string, object> initData = null)
        {
            fullScreenScript.UseThisInstance();
            base.ChangedCanvas(initData);
        }

        /// <summary>
        /// Creates the six on/off toggle prefabs as children of this canvas.
        /// </summary>
        void CreateToggleButtons()
        {
            CreatePrefabObject("PauseBgmOff");
            CreatePrefabObject("PauseBgmOn");
            CreatePrefabObject("PauseSeOff");
            CreatePrefabObject("PauseSeOn");
            CreatePrefabObject("PauseFullScreenOff");
            CreatePrefabObject("PauseFullScreenOn");
        }

        GameObject CreatePrefabObject(string prefabName)
        {
            // Instantiates the named prefab from PrefabRepository, parents it under this canvas,
            // and resets its local position to zero and scale to one.
            GameObject button = Instantiate(PrefabRepository.GetInstance().GetPrefab(prefabName));
            button.transform.SetParent(transform);
            button.transform.localPosition = Vector3.zero;
            button.transform.localScale = Vector3.one;

            return button;
        }

        public override void onClick(string name)
        {
            switch (name)
            {
                case "ButtonBack":
                    var initData = new Dictionary<string, object>();
                    // The flag travels in initData to the previous canvas's ChangedCanvas and
                    // StartCanvas. CanvasManager does not dispose a puzzle canvas when leaving it,
                    // so a paused puzzle is still there to return to.
                    initData[Consts.KEY_FROM_OPTION] = true;
                    CanvasManager.GetInstance().ChangeToPrevCanvas(new ChangeCanvasData(
                        ChangeCanvasEffect.Type.WhiteInWhiteOut, initData
                    ));
                    break;

                case "ButtonRestart":
                    RetryConfirmDialog.Appear();
                    break;

                case "ButtonSelectStage":
                    CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.MAIN, new ChangeCanvasData(
                        ChangeCanvasEffect.Type.WhiteInWhiteOut
                    ));
                    break;
            }
        }
    }
}
