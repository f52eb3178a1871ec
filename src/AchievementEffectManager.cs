/*
 * Lazily created singleton that holds registered pop-ups. Once StartEffect is called, it plays
 * them in registration order and starts each one only after the previous one reports
 * CanCreateNext.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElnoDex
{
    public class AchievementEffectManager : MonoBehaviour
    {
        private static AchievementEffectManager _instance;

        private List<AchievementEffect> _effectList;

        public static AchievementEffectManager GetInstance()
        {
            // The first call creates the manager's own GameObject and list; later calls reuse it.
            if (_instance == null)
            {
                GameObject obj = new GameObject("AchievementEffectManager");
                _instance = obj.AddComponent<AchievementEffectManager>();
                _instance.Init();
            }
            return _instance;
        }

        void Init()
        {
            _effectList = new List<AchievementEffect>();
        }

        public void Register(AchievementEffect effect)
        {
            _effectList.Add(effect);
        }

        public void StartEffect()
        {
            StartCoroutine(Run());
        }

        IEnumerator Run()
        {
            foreach (AchievementEffect effect in _effectList)
            {
                effect.StartEffect();
                while (!effect.CanCreateNext())
                {
                    yield return null;
                }
            }
            // After every pop-up has started, waits until all report isFinish, then destroys their
            // objects and empties the list for a new batch.
            while (_effectList.TrueForAll((effect) => effect.isFinish) != true)
            {
                yield return null;
            }
            foreach (AchievementEffect effect in _effectList)
            {
                GameObject.Destroy(effect.gameObject);
            }
            _effectList.RemoveAll((obj) => true);
        }

    }
}
