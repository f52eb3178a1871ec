/*
 * Instantiates the GameOverDialog prefab from the prefab repository and returns its GameOverDialog
 * component, or null if the prefab has none.
 */
using UnityEngine;
using ElnoDex.Dialog;
using ElnoDex.Repository;

namespace ElnoDex.Factory
{
    public class GameOverDialogFactory
    {
        public GameOverDialog Create()
        {
            return CreateDialog().GetComponent<GameOverDialog>();
        }

        private GameObject CreateDialog()
        {
            return GameObject.Instantiate(PrefabRepository.GetInstance().GetPrefab("GameOverDialog"));
        }
    }
}
