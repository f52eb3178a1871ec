using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ExtensionMethods
{
    public static class Extensions
    {
        /// <summary>
        /// Runs f with 0 .. count-1; a count of 0 or less runs nothing.
        /// </summary>
        public static void Times(this int count, Action<int> f)
        {
            for (var i = 0; i < count; i++)
            {
                f(i);
            }
        }

        /// <summary>
        /// from .. to, both included.
        /// </summary>
        public static IEnumerable<int> Step(this int from, int to)
        {
            for (var i = from; i <= to; i++)
            {
                yield return i;
            }
        }

        /// <summary>
        /// A random element, or default(T) when there is none.
        /// </summary>
        public static T Sample<T>(this IEnumerable<T> src)
        {
            var list = src.ToList();
            return list.Count == 0 ? default(T) : list[Random.Range(0, list.Count)];
        }

        public static void EachWithIndex<T>(this IEnumerable<T> src, Action<T, int> f)
        {
            var index = 0;
            foreach (var e in src)
            {
                f(e, index++);
            }
        }

        public static Rect Scale(this Rect r, RectTransform canvas)
        {
            var s = canvas.localScale;
            return new Rect(r.xMin * s.x, r.yMin * s.y, r.width * s.x, r.height * s.y);
        }

        /// <summary>
        /// The smallest rect holding both.
        /// </summary>
        public static Rect Concat(this Rect a, Rect b)
        {
            var xMin = Mathf.Min(a.xMin, b.xMin);
            var yMin = Mathf.Min(a.yMin, b.yMin);
            return new Rect(xMin, yMin, Mathf.Max(a.xMax, b.xMax) - xMin, Mathf.Max(a.yMax, b.yMax) - yMin);
        }

        /// <summary>
        /// True when the centre of rt, moved by moveDelta, lies in at least one target. Centres
        /// let a box cross from one area into the next one beside it.
        /// </summary>
        public static bool IsInTargetRects(this RectTransform rt, List<RectTransform> targets, RectTransform parentCanvas, Vector2 moveDelta)
        {
            var center = WorldRect(rt, parentCanvas).center + moveDelta;
            return targets.Exists(target => WorldRect(target, parentCanvas).Contains(center));
        }

        // The canvas-scaled rect placed at the transform's world position.
        private static Rect WorldRect(RectTransform rt, RectTransform canvas)
        {
            var r = rt.rect.Scale(canvas);
            r.position += new Vector2(rt.position.x, rt.position.y);
            return r;
        }

        /// <summary>
        /// A random world position inside the area, at least padding away from its edges.
        /// </summary>
        public static Vector3 RandomPos(this RectTransform area, Vector2 padding)
        {
            var r = area.rect;
            var pos = area.position;
            var scale = area.lossyScale;
            return new Vector3(
                Random.Range(pos.x + r.xMin * scale.x + padding.x, pos.x + r.xMax * scale.x - padding.x),
                Random.Range(pos.y + r.yMin * scale.y + padding.y, pos.y + r.yMax * scale.y - padding.y),
                pos.z);
        }
    }
}
