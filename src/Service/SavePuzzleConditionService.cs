using System.Linq;
using ElnoDex.Model.SaveData;
using ElnoDex.Repository.SaveData;

namespace ElnoDex.Service
{
	/// <summary>
	/// Stores the state of a puzzle in progress in the form ApplyConditionService and
	/// JamModeManager restore it from.
	/// </summary>
	public class SavePuzzleConditionService
	{
		public void Save(int puzzleSpecId, int elapsedSeconds, int chain, int score, int characterId, bool spread, PieceManager pieceManager, IInputStateManager inputStateManager)
		{
			var condition = new PuzzleCondition
			{
				puzzle_spec_id = puzzleSpecId,
				elapsed_seconds = elapsedSeconds,
				chain = chain,
				score = score,
				charcterId = characterId,
				spread = spread,
				// Every new group holding one of these ids is fixed again on load.
				fixed_piece_ids = pieceManager.correctPosPieceGroups.SelectMany(g => g.ContainingPieceIds).ToArray(),
				// Only these groups are rebuilt and registered on load, so the held group, which is
				// free too, is among them.
				free_groups = pieceManager.freePieceGroups.Select(g => g.ToPieceGroupCondition()).ToArray(),
				// With nothing held, no ids: the empty array a stored file reads back as.
				during_operation_group = inputStateManager.operatingGroup
					.map(g => g.ToPieceGroupCondition())
					.getOrElse(new PieceGroupCondition { piece_ids = new int[0] })
			};
			PuzzleConditionRepository.GetInstance().Store(condition);
		}

		public void Remove(int puzzleSpecId)
		{
			PuzzleConditionRepository.GetInstance().Remove(puzzleSpecId);
		}
	}
}
