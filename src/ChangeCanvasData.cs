using System.Collections.Generic;

namespace ElnoDex
{
    /// <summary>
    /// What a canvas change carries: the effect to run and the data handed to the next canvas.
    /// </summary>
    public class ChangeCanvasData
    {
        public ChangeCanvasEffect.Type effectType { get; private set; }
        public Dictionary<string, object> initData { get; private set; }

        public ChangeCanvasData()
        {
        }

        public ChangeCanvasData(ChangeCanvasEffect.Type type, Dictionary<string, object> initData = null)
        {
            effectType = type;
            this.initData = initData;
        }
    }
}
