/*
 * Option sub-canvas: each ChangedCanvas first calls UseThisInstance on its full-screen radio
 * button and then runs the base handling; its start and click hooks do nothing.
 */
using System.Collections.Generic;

namespace ElnoDex
{
    internal class CanvasOptionScript : SubelementCanvas
    {
        private RadioButtonFullScreenScript _fullScreenScript;
        /// <summary>
        /// Looks up the child path on first access and caches it; if the child is missing, the
        /// access throws.
        /// </summary>
        private RadioButtonFullScreenScript fullScreenScript {
            get {
                return _fullScreenScript ?? (
                    _fullScreenScript = transform.FindChild("CanvasSettings/RadioFullScreen").GetComponent<RadioButtonFullScreenScript>()
                );
            }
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

        public override void onClick(string name)
        {
        }
    }
}
