/*
 * Lists the ids of stages counted as cleared, judged from the stage specs and the saved puzzle
 * records.
 */
using ElnoDex.Model;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElnoDex.Service
{
	public class GetStageClearConditionService
	{
		public IEnumerable<int> GetClearedStageIds () 
		{
			PuzzleRecordRepository puzzleRecordRepo = PuzzleRecordRepository.GetInstance ();
			StageSpecRepository stageSpecRepo = StageSpecRepository.GetInstance ();
			// A stage counts once any single puzzle id in it has a record, and the query runs only
			// when enumerated.
			return stageSpecRepo
				.All ()
				.Where (s => s.puzzle_spec_ids.Any (id => puzzleRecordRepo.Exists(id)))
				.Select (s => s.id);
		}
	}
}
