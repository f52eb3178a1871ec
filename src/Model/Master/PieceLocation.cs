/*
 * Serializable master of named rectangular ranges on the X,Y plane, each able to answer whether a
 * point falls inside it.
 */
using UnityEngine;
using System;

namespace ElnoDex.Model.Master
{
    //X,Yの2次元座標の範囲から名称を求められるマスター
    //0~5->"左上コーナー"等一対多の関係にすることもできるが処理が増えるので一対一
    //ピースの名称の受け渡しに使用
    //動的なピース名を求めるとなると処理が重すぎるのでハードコードと併用
    [Serializable]
    public class PieceLocation
    {
        public int id;
        public float min_x;
        public float min_y;
        public float max_x;
        public float max_y;
        public string name;

        public bool Includes(Vector2 point)
        {
            // Min edges are inclusive and max edges exclusive, so adjacent ranges sharing an edge
            // never both claim a point on it.
            return min_x <= point.x
                && point.x <  max_x
                && min_y <= point.y
                && point.y <  max_y;
        }
    }

    [Serializable]
    public class PieceLocations
    {
        public PieceLocation[] pieceLocations;
    }
}
