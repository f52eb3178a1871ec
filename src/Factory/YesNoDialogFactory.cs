/*
 * Abstract base that gives subclasses CreateDialog, which instantiates the shared YesNoDialog
 * prefab from the prefab repository.
 */
using UnityEngine;
using UnityEngine.UI;
using ElnoDex.Dialog;
using ElnoDex.Repository;

namespace ElnoDex.Factory
{
    public abstract class YesNoDialogFactory
    {
        protected GameObject CreateDialog()
        {
            return GameObject.Instantiate(PrefabRepository.GetInstance().GetPrefab("YesNoDialog"));
        }
    }
}
