using System.Collections.Generic;

namespace ElnoDex
{
    /// <summary>
    /// Title screen. A click on the auto-save notice, through AutoSavePanel.OnClick and
    /// ClickAutoSave, goes on to the main menu; input is off from then on until the change is done.
    /// The title has no buttons of its own.
    /// </summary>
    internal class CanvasTitleScript : BaseCanvasScript
    {
        void Start()
        {
            CanvasManager.GetInstance().Register(CanvasManager.CANVAS_TYPE.TITLE, this);
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
        }

        public override void onClick(string name)
        {
        }

        public void ClickAutoSave()
        {
            GotoMainCanvas();
        }

        void GotoMainCanvas()
        {
            CanvasManager.GetInstance().ChangeCanvas(CanvasManager.CANVAS_TYPE.MAIN, new ChangeCanvasData(
                ChangeCanvasEffect.Type.WhiteOutScroll
            ));
        }
    }
}
