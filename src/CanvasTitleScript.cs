using System.Collections.Generic;

namespace ElnoDex
{
    /// <summary>
    /// Title screen. A click on the auto-save notice, by its button or by AutoSavePanel, goes on to
    /// the main menu.
    /// </summary>
    internal class CanvasTitleScript : BaseCanvasScript
    {
        // Both ways may fire for one click, so the change starts only once.
        private bool _isChanging;

        void Start()
        {
            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.TITLE, this);
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
        }

        public override void onClick(string name)
        {
            switch (name)
            {
                case "AutoSavePanel":
                    GotoMainCanvas();
                    break;
            }
        }

        public void ClickAutoSave()
        {
            GotoMainCanvas();
        }

        void GotoMainCanvas()
        {
            if (_isChanging)
            {
                return;
            }
            _isChanging = true;
            CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.MAIN, new ChangeCanvasData(
                ChangeCanvasEffect.Type.WhiteOutScroll
            ));
        }
    }
}
