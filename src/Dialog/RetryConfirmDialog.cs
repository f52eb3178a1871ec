/*
 * Yes/no dialog for retrying. Once the fade-out after Yes ends, it returns to the previous canvas
 * with a white-in/white-out effect and passes flags for a new game without loaded data; No only
 * fades out and closes.
 */
using System.Collections.Generic;
using ElnoDex.Factory;

namespace ElnoDex.Dialog {
    public class RetryConfirmDialog : YesNoDialog {

        public static void Appear()
        {
            RetryConfirmDialogFactory.GetInstance().Create();
        }

        protected override void Awake()
        {
            base.Awake();

            SetYesSelectedFadeOutFinishedEvent(() =>
            {
                var p = new Dictionary<string, object>();
                p[Consts.KEY_IS_NEW_GAME] = true;
                p[Consts.KEY_IS_LOAD_DATA] = false;
                CanvasManager.GetInstance().ChangeToPrevCanvas(new ChangeCanvasData(ChangeCanvasEffect.Type.WhiteInWhiteOut, p));
            });
        }
    }
}
