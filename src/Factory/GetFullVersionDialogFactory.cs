/*
 * Instantiates the "GetFullVersionDialog" prefab and attaches a new GetFullVersionDialog script to
 * the copy before returning that script to the caller.
 */
using ElnoDex.Repository;
using ElnoDex.Dialog;
using UnityEngine;

namespace ElnoDex.Factory
{
    public class GetFullVersionDialogFactory
    {
        public static GetFullVersionDialogFactory _instance;

        public GetFullVersionDialogFactory()
        {
        }

        public static GetFullVersionDialogFactory GetInstance()
        {
            return _instance ?? (_instance = new GetFullVersionDialogFactory());
        }

        public GetFullVersionDialog Create()
        {
            // The script is added at run time on every call rather than read from the prefab.
            return CreateDialog().AddComponent<GetFullVersionDialog>();
        }

        GameObject CreateDialog()
        {
            return Object.Instantiate(
                PrefabRepository.GetInstance().GetPrefab("GetFullVersionDialog"));
        }
    }
}
