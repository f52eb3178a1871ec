/*
 * Saved state of a puzzle in progress: time, chain, score, character, fixed piece ids and free
 * group positions.
 */
using System;

namespace ElnoDex.Model.SaveData
{
    //セーブ対象のパズルの保存データ
    [Serializable]
    public class PuzzleCondition
    {
        public int puzzle_spec_id;
        public int elapsed_seconds;
        public int chain;
        public int score;
        public int charcterId;
        public bool spread;
        public int[] fixed_piece_ids;
        public PieceGroupCondition[] free_groups;
        public PieceGroupCondition during_operation_group;

        public bool IsFixed(PieceGroup group)
        {
            // A group counts as fixed when any one of its pieces is among fixed_piece_ids.
            return Array.Exists(fixed_piece_ids, (id) => group.ContainsPiece(id));
        }
    }
}
