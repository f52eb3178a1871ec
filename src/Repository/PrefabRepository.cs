/*
 * Loads prefabs by name from the Prefabs folder under Resources, through one lazily created shared
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElnoDex.Repository
{
    public class PrefabRepository
    {
        private static PrefabRepository _instance;
        private Dictionary<string, GameObject> _dic;
        private PrefabRepository()
        {
            _dic = new Dictionary<string, GameObject>();
        }

        public static PrefabRepository GetInstance()
        {
            return _instance ?? (_instance = new PrefabRepository());
        }

        public GameObject GetPrefab(string name)
        {
            // The prefab is loaded on every call; "Enemy" resolves to "Prefabs/Enemy", and a
            // missing asset or one that is not a GameObject yields null.
            return Resources.Load("Prefabs/" + name) as GameObject;
        }
    }
}
