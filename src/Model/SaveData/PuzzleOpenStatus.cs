/*
 * Saved per-puzzle open flags and their array wrapper, each built through a static Create factory
 * that fills the fields.
 */
using System;
using System.Linq;

namespace ElnoDex.Model.SaveData
{
    [Serializable]
    public class PuzzleOpenStatus
    {
        public int puzzle_id;
        public bool new_open;

        public static PuzzleOpenStatus Create(int puzzleId, bool newOpen)
        {
            var status = new PuzzleOpenStatus();
            status.puzzle_id = puzzleId;
            status.new_open = newOpen;
            return status;
        }
    }

    [Serializable]
    public class PuzzleOpenStatuses
    {
        public PuzzleOpenStatus[] statuses;

        public static PuzzleOpenStatuses Create(System.Collections.Generic.IEnumerable<PuzzleOpenStatus> statuses)
        {
            var status = new PuzzleOpenStatuses();
            // ToArray enumerates the sequence once and stores the result, so later changes to the
            // source collection don't reach statuses.
            status.statuses = statuses.ToArray();
            return status;
        }
    }
}
