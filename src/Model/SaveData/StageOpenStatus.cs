/*
 * Saved per-stage flags telling whether a stage has been opened before, with a wrapper array, both
 * built through static Create factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElnoDex.Model.SaveData
{
    [Serializable]
    public class StageOpenStatus
    {
        public int puzzle_id;
        public bool is_already_opened;//ステージ一覧でシームレスに開ける初回判定

        public static StageOpenStatus Create(int stageId, bool isAlreadyOpened)
        {
            var status = new StageOpenStatus();
            // The stage id is stored in the field named puzzle_id.
            status.puzzle_id = stageId;
            status.is_already_opened = isAlreadyOpened;
            return status;
        }
    }

    [Serializable]
    public class StageOpenStatuses
    {
        public StageOpenStatus[] statuses;

        public static StageOpenStatuses Create(IEnumerable<StageOpenStatus> statuses)
        {
            var status = new StageOpenStatuses();
            // ToArray fixes the contents at the moment Create runs.
            status.statuses = statuses.ToArray();
            return status;
        }
    }
}
