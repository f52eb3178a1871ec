/*
 * Saved best records per puzzle: clear time and score for each puzzle spec id, with lookup by id
 * returning an Option.
 */
using Libs;
using System;
using System.Linq;

namespace ElnoDex.Model.SaveData
{
    [Serializable]
    public class PuzzleRecord
    {
        public int puzzle_spec_id;
        public int clear_seconds;
        public int score;

        /// <summary>
        /// The clearTime argument is stored as clear_seconds.
        /// </summary>
        public static PuzzleRecord Create(int puzzleSpecId, int clearTime, int score)
        {
            var record = new PuzzleRecord();
            record.puzzle_spec_id = puzzleSpecId;
            record.clear_seconds = clearTime;
            record.score = score;
            return record;
        }
    }

    [Serializable]
    public struct PuzzleRecords
    {
        public int version;
        public PuzzleRecord[] records;

        public Option<PuzzleRecord> Find(int puzzleSpecId)
        {
            // The first record with the id wins; no match gives an empty Option, and a null
            // records array makes FirstOrDefault throw.
            var result = records.FirstOrDefault(r => r.puzzle_spec_id == puzzleSpecId);
            return result != null
                ? Option.some(result)
                : Option.empty<PuzzleRecord>();
        }
    }
}
