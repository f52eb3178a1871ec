/*
 * Builds achievement models from three sources: the achievement master, the prerequisite master
 * and the per-user unlock store. Find and All build each model through CreateAchievement, which
 * pairs the master record with its prerequisites and its saved unlock flag. Store writes only the
 * unlock flag back, and UpdateMaster replaces the achievement master. GetInstance creates one
 * shared instance lazily.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoDex.Model;
using ElnoDex.Model.Master;
using ElnoDex.Repository.Achievement;
using Libs;

namespace ElnoDex.Repository
{
    public class AchievementRepository
    {
        private static AchievementRepository _instance;
        private readonly UserAchievementRepository _userRepo;
        private readonly MasterAchievementRepository _masterRepo;
        private readonly MasterAchievementPrerequisiteRepository _masterPrerequisiteRepo;
        public AchievementRepository()
        {
            _masterRepo = new MasterAchievementRepository();
            _userRepo = new UserAchievementRepository();
            _masterPrerequisiteRepo = new MasterAchievementPrerequisiteRepository();
        }

        public static AchievementRepository GetInstance()
        {
            return _instance ?? (_instance = new AchievementRepository());
        }

        /// <summary>
        /// Returns an empty Option when the achievement master has no record for the id. The
        /// qualified Model.Achievement name keeps the type apart from the Repository.Achievement
        /// namespace.
        /// </summary>
        public Option<Model.Achievement> Find(int achievementId)
        {
            var master = _masterRepo.Find(achievementId);
            return master.map(a => CreateAchievement(a));
        }

        public List<Model.Achievement> All()
        {
            return _masterRepo.All().Select(master => CreateAchievement(master)).ToList();
        }

        private Model.Achievement CreateAchievement(Model.Master.Achievement master)
        {
            var isUnlock = _userRepo.Find(master.id);
            var masterPrerequisite = _masterPrerequisiteRepo.Find(master.id);
            if (masterPrerequisite.isEmpty)
            {
                // No entry in the prerequisite master: it waits for a stage past the last, which no
                // clear gives, so it keeps its saved state.
                masterPrerequisite = Option.some(new AchievementPrerequisite { id = master.id, prerequisites = new[] { Consts.STAGE_MAX + 1 } });
            }
            return new Model.Achievement(master, masterPrerequisite.get, isUnlock);
        }

        public void Store(Model.Achievement achievement)
        {
            _userRepo.Store(achievement.Id, achievement.IsUnlocked());
        }

        /// <summary>
        /// The ids come from the prerequisite master, not the achievement master, so an achievement
        /// with no prerequisite entry is left out.
        /// </summary>
        public List<int> MasterIds()
        {
            var masters = _masterPrerequisiteRepo.All();
            return masters.Select(master => master.id).ToList();
        }

        public void UpdateMaster(Model.Master.Achievements achievements)
        {
            _masterRepo.Store(achievements);
        }

        /// <summary>
        /// Clears the achievement master and the user unlock data, and leaves the prerequisite
        /// master as it is.
        /// </summary>
        public void Remove()
        {
            _masterRepo.Remove();
            _userRepo.Remove();
        }
    }
}
