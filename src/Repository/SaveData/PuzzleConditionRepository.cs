/*
 * Reads and writes each puzzle's saved condition as a file named "Puzzle" plus the spec id under
 * persistentDataPath. The last condition found or stored is cached, so repeated lookups of the
 * same puzzle skip the file.
 */
using ElnoDex.Model.SaveData;
using Libs;
using Libs.Mapper;

namespace ElnoDex.Repository.SaveData
{
	public class PuzzleConditionRepository
	{
		private static PuzzleConditionRepository _instance;
		private IMapper<PuzzleCondition> _mapper;
		private Option<PuzzleCondition> last;

		/// <summary>
		/// The mapper is injected; GetInstance supplies a JsonMapper.
		/// </summary>
		public PuzzleConditionRepository(IMapper<PuzzleCondition> mapper)
		{
			_mapper = mapper;
			last = Option.empty<PuzzleCondition>();
		}

		public static PuzzleConditionRepository GetInstance()
		{
			return _instance ?? (_instance = new PuzzleConditionRepository(new JsonMapper<PuzzleCondition>()));
		}

		private string FileName(int puzzleSpecId)
		{
			return UnityEngine.Application.persistentDataPath + "/Puzzle" + puzzleSpecId;
		}

		public Option<PuzzleCondition> Find(int puzzleSpecId)
		{
			// For example, Find(3) reads Puzzle3, a second Find(3) reuses the cache, and Find(5)
			// reads Puzzle5 and replaces the cache, even when that read is empty.
			if (!last.exists(c => c.puzzle_spec_id == puzzleSpecId))
			{
				last = _mapper.Find(FileName(puzzleSpecId));
			}

			return last;
		}

		public void Store(PuzzleCondition condition)
		{
			// The cache is updated before the write, so a later Find for this id returns this
			// object without reading the file.
			last = Option.some(condition);
			_mapper.Store(FileName(condition.puzzle_spec_id), condition);
		}

		public void Remove(int puzzleSpecId)
		{
			// Clearing the cache makes the next Find read from the mapper.
			last = Option.empty<PuzzleCondition>();
			_mapper.Remove(FileName(puzzleSpecId));
		}
	}
}
