using System.Linq;
using ElnoDex.Repository;
using ElnoDex.Service;

namespace ElnoDex.Libs
{
    public static class AchievementUtil
    {
        /// <summary>
        /// Unlocks and saves every locked achievement whose prerequisite holds, then pops the new
        /// ones up one after another.
        /// </summary>
        public static void UnlockAchievementsIfUnlockable()
        {
            var repo = AchievementRepository.GetInstance();
            var clearedStageIds = new GetStageClearConditionService().GetClearedStageIds().ToList();
            var unlocked = repo.All()
                .Where(a => !a.IsUnlocked() && a.CanUnlock(clearedStageIds))
                .ToList();
            // Nothing new: the manager is not started, so pop-ups still playing are left alone.
            if (unlocked.Count == 0)
            {
                return;
            }

            unlocked.ForEach(a =>
            {
                a.Unlock();
                repo.Store(a);
            });

            var manager = AchievementEffectManager.GetInstance();
            // The icon of achievement N is the texture "achievement_N". The pop-ups live under the
            // manager's own object, which no canvas change hides.
            AchievementEffect.Create(
                unlocked.Select(a => new AchievementEffect.Data(
                    a.Name, a.Description, TextureRepository.GetInstance().GetTexture("achievement_" + a.Id))).ToList(),
                manager.transform);
            manager.StartEffect();
        }
    }
}
