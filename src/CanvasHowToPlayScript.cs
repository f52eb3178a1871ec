using System.Collections.Generic;

namespace ElnoDex
{
    internal class CanvasHowToPlayScript : SubelementCanvas
    {
        // Use this for initialization
        private void Start()
        {
            // Same music number as the gallery screen.
            bgmNo = 1;
        }

        // Update is called once per frame
        private void Update()
        {
        }

        public override void StartCanvas(Dictionary<string, object> initData = null)
        {
        }

        /// <summary>
        ///     ボタンが押された時の処理
        /// </summary>
        public override void onClick(string name)
        {
        }
    }
}
