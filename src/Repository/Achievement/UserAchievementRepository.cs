/*
 * Keeps the set of unlocked achievement ids in memory and in a JSON file under persistentDataPath.
 * The set is read once in the constructor and is empty when the file is missing. Each Store
 * changes the set and rewrites the whole file.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model.SaveData;
using Libs;

namespace ElnoDex.Repository.Achievement
{
	public class UserAchievementRepository
	{
		readonly string _fileName;
		readonly JsonMapper<Achievements> _mapper;
		readonly Dictionary<int, bool> _unlockedAchievements;

		public UserAchievementRepository()
		{
			_fileName = UnityEngine.Application.persistentDataPath + "/Achievements";
			_mapper = new JsonMapper<Achievements>();
			_unlockedAchievements = ReadUnlockedAchievements();
		}

		private Dictionary<int, bool> ReadUnlockedAchievements()
		{
			// Duplicate ids in the stored array would make ToDictionary throw. Only the keys are
			// used; every value is true.
			var list = _mapper.Find(_fileName).map(a => a.unlocked.ToList()).getOrElse(new List<int>());
			return list.ToDictionary(e => e, e => true);
		}

		public bool Find(int id)
		{
			return _unlockedAchievements.ContainsKey(id);
		}

		public void Store(int id, bool unlock)
		{
			if (unlock) {
				_unlockedAchievements[id] = true;
			} else {
				_unlockedAchievements.Remove(id);
			}

			// For example, with 1 and 4 unlocked, Store(4, false) writes unlocked = [1] together
			// with the current version.
			var achievements = new Achievements() {
				version = Achievements.Version,
				unlocked = _unlockedAchievements.Keys.ToArray()
			};
			
			_mapper.Store(_fileName, achievements);
		}
		
		/// <summary>
		/// This deletes only the file. This instance's in-memory set still answers Find.
		/// </summary>
		public void Remove()
		{
			_mapper.Remove(_fileName);
		}
	}
}
