/*
 * Wraps a piece id as a value compared by id, and encodes it into a color for the piece ID map.
 */
using UnityEngine;

namespace ElnoDex.Model
{
    //PieceIdMap.pngの色情報をゲーム内IDに変換
    public class PieceId
    {
        private readonly int _id;

        public PieceId(int id)
        {
            _id = id;
        }

        public Color ToColor()
        {
            var id = ToInt();
            // Only the low 16 bits survive: id 258 gives green 1/255 and blue 2/255, while red
            // stays 0 and alpha 1.
            return new Color(0f, ((id >> 8) & 0xFF) / 255f, (id & 0xFF) / 255f, 1f);
        }

        public int ToInt()
        {
            return _id;
        }

        public override bool Equals(object that)
        {
            return that is PieceId && ((PieceId) that).ToInt() == this._id;
        }

        public override int GetHashCode()
        {
            return _id;
        }
    }
}
