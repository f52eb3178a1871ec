/*
 * Builds a quit dialog by reusing the object creation inherited from YesNoDialogFactory, attaching
 * a QuitDialog script and passing it the string "index_exit" through Init.
 */
using ElnoDex.Repository;
using ElnoDex.Dialog;
using UnityEngine;

namespace ElnoDex.Factory
{
    public class QuitDialogFactory : YesNoDialogFactory
    {
        public static QuitDialogFactory _instance;

        public QuitDialogFactory()
        {
        }

        public static QuitDialogFactory GetInstance()
        {
            return _instance ?? (_instance = new QuitDialogFactory());
        }

        public QuitDialog Create()
        {
            GameObject dialog = CreateDialog();
            QuitDialog script = dialog.AddComponent<QuitDialog>();
            // Init runs before the script is returned, so callers receive an already set-up
            // dialog.
            script.Init("index_exit");
            return script;
        }
    }
}
