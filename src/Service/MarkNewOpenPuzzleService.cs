/*
 * When a puzzle is cleared, finds every puzzle spec that lists it as an unlock key, and stores an
 * open status for each spec whose other keys all have puzzle records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository;
using ElnoDex.Repository.SaveData;
using UnityEngine;

namespace ElnoDex.Service
{
	public class MarkNewOpenPuzzleService
	{
		public void Mark(PuzzleStatus status)
		{
			PuzzleOpenStatusRepository repo = PuzzleOpenStatusRepository.GetInstance();

			int puzzleId = status.Id;
			IEnumerable<PuzzleSpec> specs =
				RelatedPuzzleSpecs(puzzleId)
					.Where(spec => IsLastPuzzleRequiredToOpen(spec, puzzleId));
			foreach(var spec in specs)
			{
				repo.Store(PuzzleOpenStatus.Create(spec.id, true));
			}
		}

		IEnumerable<PuzzleSpec> RelatedPuzzleSpecs(int puzzleId)
		{
			return
				StageSpecRepository.GetInstance()
					.All()
					.SelectMany(stage => stage.puzzleSpecs)
					.Where(ps => ps.unlock_key_stage_ids.Contains(puzzleId));
		}

		// 開放に必要とされてるパズル全てがクリア済なら、パズル開放
		bool IsLastPuzzleRequiredToOpen(PuzzleSpec spec, int puzzleId)
		{
			// The given id counts as cleared without a record lookup, so Mark works even before
			// that puzzle's record is stored; for example, with keys {3,5}, Mark on puzzle 5 plus
			// a record for 3 opens the spec.
			return
				spec.unlock_key_stage_ids
					.All(id => (id == puzzleId) || IsPuzzleCleared(id));
		}

		bool IsPuzzleCleared(int puzzleId)
		{
			return PuzzleRecordRepository.GetInstance().Exists(puzzleId);
		}
	}
}
