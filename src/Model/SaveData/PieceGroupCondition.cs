/*
 * Saved position and piece ids of one piece group, used to find the matching groups again on load.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace ElnoDex.Model.SaveData
{
    [Serializable]
    public struct PieceGroupCondition
    {
        public int[] piece_ids;
        public float x;
        public float y;

        //ロード時に復元する対象のピースストレージからグループ情報を選択
        public List<PieceGroup> Select(List<PieceGroup> groups)
        {
            // A group is added once per listed id it contains, so a group holding two listed ids
            // appears twice.
            return piece_ids.SelectMany(id => groups.Where(g => g.ContainsPiece(id))).ToList();
        }
    }
}
