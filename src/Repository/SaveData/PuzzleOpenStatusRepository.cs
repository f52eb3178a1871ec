/*
 * Caches puzzle open statuses in a dictionary keyed by puzzle_id. The data is read through the
 * mapper from a file under the persistent data path, and the whole set is rewritten on every
 * Store. GetInstance lazily builds one shared JSON-backed instance, and the constructor accepts
 * another mapper.
 */
using ElnoDex.Model.SaveData;
using Libs;
using Libs.Mapper;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElnoDex.Repository.SaveData
{
	public sealed class PuzzleOpenStatusRepository
	{
		private static PuzzleOpenStatusRepository _instance;

		private IMapper<PuzzleOpenStatuses> _mapper;

		private Dictionary<int, PuzzleOpenStatus> _statuses;

		public PuzzleOpenStatusRepository(IMapper<PuzzleOpenStatuses> mapper)
		{
			_mapper = mapper;
			Option<PuzzleOpenStatuses> source = mapper.Find(this.FileName());
			// An empty result from the mapper gives an empty cache; saved data with a repeated
			// puzzle_id makes ToDictionary throw.
			_statuses = source.map((PuzzleOpenStatuses ss) => ss.statuses.ToDictionary((PuzzleOpenStatus s) => s.puzzle_id)).getOrElse(EmptyCache());
		}

		public static PuzzleOpenStatusRepository GetInstance()
		{
			return _instance ?? (_instance = new PuzzleOpenStatusRepository(new JsonMapper<PuzzleOpenStatuses>()));
		}

		private string FileName()
		{
			return Application.persistentDataPath + "/PuzzleOpenStatus";
		}

		private Dictionary<int, PuzzleOpenStatus> EmptyCache()
		{
			return new Dictionary<int, PuzzleOpenStatus>();
		}

		public Option<PuzzleOpenStatus> Find(int puzzleId)
		{
			return (!_statuses.ContainsKey(puzzleId)) ? Option.empty<PuzzleOpenStatus>() : Option.some(_statuses[puzzleId]);
		}

		public void Store(PuzzleOpenStatus status)
		{
			_statuses[status.puzzle_id] = status;
			_mapper.Store(this.FileName(), PuzzleOpenStatuses.Create(_statuses.Values));
		}

		public void Remove()
		{
			// Deletes only the file; the cached entries stay, so a later Store writes them all
			// back.
			_mapper.Remove(this.FileName());
		}
	}
}
