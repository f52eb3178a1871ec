/*
 * Caches puzzle records keyed by puzzle_spec_id, loaded through the mapper from a file under the
 * persistent data path. Every cached record is saved, stamped with version 1, on each Store.
 * GetInstance lazily creates one shared JSON-backed instance.
 */
using ElnoDex.Model.SaveData;
using Libs;
using Libs.Mapper;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElnoDex.Repository.SaveData
{
	public class PuzzleRecordRepository
	{
		private static PuzzleRecordRepository _instance;

		private readonly string _fileName;

		private IMapper<PuzzleRecords> _mapper;

		private readonly Dictionary<int, PuzzleRecord> _records;

		public PuzzleRecordRepository(IMapper<PuzzleRecords> mapper)
		{
			_fileName = Application.persistentDataPath + "/PuzzleRecords";
			_mapper = mapper;
			// Repeated puzzle_spec_id values in saved data make ToDictionary throw; an empty
			// mapper result starts an empty cache.
			_records = mapper.Find(_fileName).map((PuzzleRecords rec) => rec.records.ToDictionary((PuzzleRecord e) => e.puzzle_spec_id)).getOrElse(new Dictionary<int, PuzzleRecord>());
		}

		public static PuzzleRecordRepository GetInstance()
		{
			return _instance ?? (_instance = new PuzzleRecordRepository(new JsonMapper<PuzzleRecords>()));
		}

		public Option<PuzzleRecord> Find(int puzzleSpecId)
		{
			return (!_records.ContainsKey(puzzleSpecId)) ? Option.empty<PuzzleRecord>() : Option.some(_records[puzzleSpecId]);
		}

		public bool Exists(int puzzleSpecId)
		{
			return _records.ContainsKey(puzzleSpecId);
		}

		public void Store(PuzzleRecord record)
		{
			// Replaces any record with the same puzzle_spec_id, then writes the full set, so after
			// the call the file holds the whole cache.
			_records[record.puzzle_spec_id] = record;
			_mapper.Store(_fileName, CreatePuzzleRecords(_records.Values));
		}

		private PuzzleRecords CreatePuzzleRecords(IEnumerable<PuzzleRecord> records)
		{
			return new PuzzleRecords
			{
				version = 1,
				records = records.ToArray()
			};
		}

		public void Remove()
		{
			// Deletes only the file; the cache keeps its records, so Find and Exists still see
			// them.
			_mapper.Remove(_fileName);
		}
	}
}
