/*
 * Caches stage open statuses by their puzzle_id field, loaded through the mapper from a file under
 * the persistent data path and rewritten in full on each Store. IsOpened combines a stage spec's
 * unlock cost with the saved flag. GetInstance lazily builds one shared JSON-backed instance.
 */
using ElnoDex.Model;
using ElnoDex.Model.SaveData;
using Libs;
using Libs.Mapper;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElnoDex.Repository.SaveData
{
	public sealed class StageOpenStatusRepository
	{
		private static StageOpenStatusRepository _instance;

		private IMapper<StageOpenStatuses> _mapper;

		private Dictionary<int, StageOpenStatus> _statuses;

		public StageOpenStatusRepository(IMapper<StageOpenStatuses> mapper)
		{
			_mapper = mapper;
			Option<StageOpenStatuses> source = mapper.Find(this.FileName());
			_statuses = source.map((StageOpenStatuses ss) => ss.statuses.ToDictionary((StageOpenStatus s) => s.puzzle_id)).getOrElse(EmptyCache());
		}

		public static StageOpenStatusRepository GetInstance()
		{
			return _instance ?? (_instance = new StageOpenStatusRepository(new JsonMapper<StageOpenStatuses>()));
		}

		private string FileName()
		{
			return Application.persistentDataPath + "/StageOpenStatus";
		}

		private Dictionary<int, StageOpenStatus> EmptyCache()
		{
			return new Dictionary<int, StageOpenStatus>();
		}

		/// <summary>
		/// The dictionary key comes from each status's puzzle_id, so the stage id passed in must
		/// match that field.
		/// </summary>
		private Option<StageOpenStatus> Find(int stageId)
		{
			return (!_statuses.ContainsKey(stageId)) ? Option.empty<StageOpenStatus>() : Option.some(_statuses[stageId]);
		}

		public bool IsOpened(StageSpec spec)
		{
			Option<StageOpenStatus> option = Find(spec.id);
			// A spec with unlock_jam_point of 0 or less is open with no saved status; with 30 and
			// no stored status the result is false.
			return spec.unlock_jam_point <= 0 || (!option.isEmpty && option.get.is_already_opened);
		}

		public void Store(StageOpenStatus status)
		{
			_statuses[status.puzzle_id] = status;
			_mapper.Store(this.FileName(), StageOpenStatuses.Create(_statuses.Values));
		}

		public void Remove()
		{
			_mapper.Remove(this.FileName());
		}
	}
}
