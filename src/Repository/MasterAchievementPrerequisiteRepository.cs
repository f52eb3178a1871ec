/*
 * Loads every achievement prerequisite from the "AchievementPrerequisites" resource once, at
 * construction, and serves lookups from memory.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model.Master;
using Libs;

namespace ElnoDex.Repository
{
	public class MasterAchievementPrerequisiteRepository : JsonRepository<AchievementPrerequisites>
	{
		List<AchievementPrerequisite> _achievementPrerequisites;

		public MasterAchievementPrerequisiteRepository()
		{
			// The id given to base.Find is ignored by JsonFileName. A missing or unreadable
			// resource gives an empty list.
			_achievementPrerequisites =
			base.Find(0).map(e => ToList(e.achievementPrerequisites)).getOrElse(Default());
		}

		private List<AchievementPrerequisite> Default()
		{
			return new List<AchievementPrerequisite>();
		}

		private List<AchievementPrerequisite> ToList(AchievementPrerequisite[] prerequisites)
		{
			return prerequisites.ToList();
		}

		protected override string JsonFileName(int id)
		{
			return "AchievementPrerequisites";
		}

		/// <summary>
		/// This hides the base Find(int) and does a linear search; when ids repeat, the first match
		/// wins. An unknown id gives an empty Option.
		/// </summary>
		public new Option<AchievementPrerequisite> Find(int id)
		{
			var result = _achievementPrerequisites.FirstOrDefault(e => e.id == id);
			return result != null ? Option.some(result) : Option.empty<AchievementPrerequisite>();
		}
		
		/// <summary>
		/// The returned list is the repository's own list, so changes made by a caller change what
		/// Find sees.
		/// </summary>
		public List<AchievementPrerequisite> All()
		{
			return _achievementPrerequisites;
		}
	}
}
