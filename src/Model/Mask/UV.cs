/*
 * Image-space rectangle given by top, left, width and height, with size, center and a merge that
 * yields the smallest rectangle covering two.
 */
using System;
using UnityEngine;

namespace ElnoDex.Model.Mask
{
    //画像座標
    [Serializable]
    public class UV
    {
        public int top;
        public int left;
        public int width;
        public int height;

        public UV(int top, int left, int width, int height)
        {
            this.top = top;
            this.left = left;
            this.width = width;
            this.height = height;
        }

        public Vector2 Size()
        {
            return new Vector2(width, height);
        }

        public Vector2 Center()
        {
            // Integer division drops the half pixel before conversion: left 10 and width 5 give x
            // 12, not 12.5.
            return new Vector2(left + (width / 2), top + (height / 2));
        }

        public UV Merge(UV uv)
        {
            var top = Math.Min(this.top, uv.top);
            var left = Math.Min(this.left, uv.left);
            // Right and bottom are inclusive last pixels: merging left 0 width 4 with left 6 width
            // 2 gives right 7, so the merged width is 8.
            var right = Math.Max(this.left + this.width - 1, uv.left + uv.width - 1);
            var bottom = Math.Max(this.top + this.height - 1, uv.top + uv.height - 1);
            var width = right - left + 1;
            var height = bottom - top + 1;

            return new UV(top, left, width, height);
        }
    }
}
