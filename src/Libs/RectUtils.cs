using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;
using UnityEngine;

namespace ElnoDex.Libs
{
    public static class RectUtils
    {
        /// <summary>
        /// The smallest rect holding every rect in the list; the list must not be empty.
        /// </summary>
        public static Rect Concat(List<Rect> rects)
        {
            return rects.Aggregate((sum, r) => sum.Concat(r));
        }
    }
}
