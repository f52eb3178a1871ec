/*
 * Caches the master achievement data, which is read from a JSON file under persistentDataPath when
 * the repository is built. It falls back to an empty Achievements when the file is absent. Store
 * replaces the cache and rewrites the file.
 */
using System.Collections.Generic;
using ElnoDex.Model.Master;
using Libs;
using UnityEngine;

namespace ElnoDex.Repository
{
	public class MasterAchievementRepository
	{
		Achievements _achievements;
		
		private readonly JsonMapper<Achievements> _mapper;
		private readonly string _fileName;

		public MasterAchievementRepository()
		{
			_fileName = Application.persistentDataPath + "/MasterAchievements";
			_mapper = new JsonMapper<Achievements>();
			_achievements = _mapper.Find(_fileName).getOrElse(new Achievements());
		}
		
		public Option<Model.Master.Achievement> Find(int id)
		{
			return _achievements.Find(id);
		}
		
		public List<Model.Master.Achievement> All()
		{
			return _achievements.All();
		}

		public void Store(Achievements achievements)
		{
			_achievements = achievements;
			_mapper.Store(_fileName, _achievements);
		}
		
		/// <summary>
		/// This deletes only the file; the cached data still answers Find and All.
		/// </summary>
		public void Remove()
		{
			_mapper.Remove(_fileName);
		}
	}
}
