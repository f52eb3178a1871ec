/*
 * Holds one integer x, y position as public fields, marked Serializable so Unity can serialize it.
 */
using System;

namespace ElnoDex.Model.Mask
{
    //画像上の点
    [Serializable]
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
