/*
 * Serializable puzzle master row; maskSpec resolves mask_spec_id through MaskSpecRepository.
 */
using System;
using ElnoDex.Repository;
using ElnoDex.Model.Mask;

namespace ElnoDex.Model
{
    //パズルマスター
    [Serializable]
    public struct PuzzleSpec
    {
        public int id;
        public int mask_spec_id;
        public int[] unlock_key_stage_ids;
        public bool is_jam;
        public int limit_second;//ジャム能力値最大になるまでの制限時間（秒）

        public MaskSpec maskSpec
        {
            // The lookup runs on every read and nothing is cached.
            get { return MaskSpecRepository.GetInstance().Find(this.mask_spec_id).get; }
        }
    }
}
