/*
 * Routes the ButtonPrev and ButtonNext click names to callbacks assigned through write-only
 * properties; any other name is ignored.
 */
namespace ElnoDex
{
    internal class CanvasGalleryArrowsScript : BaseCanvasScript
    {
        public delegate void OnClickNext();

        public delegate void OnClickPrev();

        private OnClickNext _onClickNext;
        private OnClickPrev _onClickPrev;

        public OnClickPrev onClickPrev
        {
            set { _onClickPrev = value; }
        }

        public OnClickNext onClickNext
        {
            set { _onClickNext = value; }
        }

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        public override void StartCanvas(System.Collections.Generic.Dictionary<string, object> initData = null)
        {
        }

        /// <summary>
        ///     ボタンが押された時の処理
        /// </summary>
        public override void onClick(string name)
        {
            switch (name)
            {
                case "ButtonPrev":
                    // Both callbacks are invoked without a null check, so they must be assigned
                    // before any click; CanvasGalleryScript.SetupArrow assigns both.
                    _onClickPrev();
                    break;
                case "ButtonNext":
                    _onClickNext();
                    break;
            }
        }
    }
}
