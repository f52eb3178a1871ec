using System.Collections;
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// Moves a single free piece group onto its sort destination (the edge-piece or inner-piece
    /// position) over 0.3 s. It waits for SortEffectManager.StartEffect, so all groups move
    /// together, and removes itself when done.
    /// </summary>
    public class SortEffect : MonoBehaviour
    {
        private const float moveSecond = 0.3f;
        private PieceGroup _group;
        private RectTransform _destination;

        public static SortEffect Create(RectTransform destination, PieceGroup group)
        {
            var effect = group.gameObject.AddComponent<SortEffect>();
            effect._group = group;
            effect._destination = destination;
            SortEffectManager.GetInstance().Register(effect);
            return effect;
        }

        public void Play()
        {
            StartCoroutine(Move());
        }

        /// <summary>
        /// The group's first bounding box goes in a straight line from where it is to the
        /// destination's world position.
        /// </summary>
        private IEnumerator Move()
        {
            var from = _group.position;
            var to = _destination.position;
            for (var time = 0.0f; time < moveSecond; time += Time.deltaTime)
            {
                _group.MoveTo(from + (to - from) * (time / moveSecond));
                yield return null;
            }
            _group.MoveTo(to);
            Destroy(this);
        }
    }
}
