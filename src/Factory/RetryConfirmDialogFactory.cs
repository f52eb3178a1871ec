/*
 * Builds a retry confirmation dialog: the inherited CreateDialog makes the object, a
 * RetryConfirmDialog script is added, and Init receives the string "index_restart".
 */
using ElnoDex.Repository;
using ElnoDex.Dialog;
using UnityEngine;

namespace ElnoDex.Factory
{
    public class RetryConfirmDialogFactory : YesNoDialogFactory
    {
        public static RetryConfirmDialogFactory _instance;

        public RetryConfirmDialogFactory()
        {
        }

        public static RetryConfirmDialogFactory GetInstance()
        {
            return _instance ?? (_instance = new RetryConfirmDialogFactory());
        }

        public RetryConfirmDialog Create()
        {
            GameObject dialog = CreateDialog();
            RetryConfirmDialog script = dialog.AddComponent<RetryConfirmDialog>();
            // Calling Init here means every dialog this factory returns has already been
            // initialised.
            script.Init("index_restart");
            return script;
        }
    }
}
