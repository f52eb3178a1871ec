/*
 * Serializable puzzle mask description: the piece-ID map texture reference plus the piece list,
 * exposing the piece count and the map file name.
 */
using System;

namespace ElnoDex.Model.Mask
{
    //スプレッドシートから生成したパズルマスターの元データ
    [Serializable]
    public class MaskSpec
    {
        public PieceIdMap texture;
        public Piece[] pieces;

        public void DebugLog()
        {
            foreach (var p in pieces)
            {
                foreach (var l in p.links)
                {
                }
            }
        }

        public int pieceNum
        {
            // Counts the entries of pieces, so pieces must be set before this is read.
            get { return this.pieces.Length; }
        }

        public string PieceIdMapName
        {
            get { return texture.file; }
        }
    }
}
