/*
 * Creates score dialogs from the "ScoreDialog" prefab and initialises each with a status and a
 * parent transform. The class is sealed and its constructor private, so GetInstance is the only
 * way to reach it.
 */
using ElnoDex.Model;
using ElnoDex.Repository;
using UnityEngine;

namespace ElnoDex.Factory
{
    public sealed class ScoreDialogFactory
    {
        private static ScoreDialogFactory _instance;
        
        private ScoreDialogFactory()
        {
        }

        public static ScoreDialogFactory GetInstance()
        {
            return _instance ?? (_instance = new ScoreDialogFactory());
        }

        public ScoreDialog Create(ScoreDialogStatus status, Transform parent)
        {
            // The object is created without a parent, and Init receives the parent afterwards.
            var dialog = Object.Instantiate(PrefabRepository.GetInstance().GetPrefab("ScoreDialog")).GetComponent<ScoreDialog>();

            // The prefab's root must carry a ScoreDialog component; otherwise GetComponent gives
            // null and this call throws.
            dialog.Init(status, parent);
            return dialog;
        }
    }
}
