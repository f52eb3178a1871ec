/*
 * Serializable record naming a piece ID map file with its width and height.
 */
using System;
using UnityEngine;

namespace ElnoDex.Model.Mask
{
    //  ピースIDマップ
    [Serializable]
    public struct PieceIdMap
    {
        public String file;
        public int w;
        public int h;
    }
}
