using System.Collections.Generic;
using System.Linq;
using ExtensionMethods;

namespace ElnoDex.Model
{
    /// <summary>
    /// An achievement with its prerequisite and the user's unlock state. Unlock changes only this
    /// object; AchievementRepository.Store saves it.
    /// </summary>
    public class Achievement
    {
        private readonly Master.Achievement _master;
        private readonly Master.AchievementPrerequisite _prerequisite;
        private bool _isUnlocked;

        public Achievement(Master.Achievement master, Master.AchievementPrerequisite prerequisite, bool isUnlocked)
        {
            _master = master;
            _prerequisite = prerequisite;
            _isUnlocked = isUnlocked;
        }

        public int Id
        {
            get { return _master.id; }
        }

        public string Name
        {
            get { return _master.name; }
        }

        public string Description
        {
            get { return _master.description; }
        }

        public bool IsUnlocked()
        {
            return _isUnlocked;
        }

        /// <summary>
        /// Every prerequisite stage is among the cleared ones, and with is_all_clear every stage
        /// is.
        /// </summary>
        public bool CanUnlock(List<int> clearedStageIds)
        {
            return _prerequisite.prerequisites.All(clearedStageIds.Contains)
                && (!_prerequisite.is_all_clear || Consts.STAGE_MIN.Step(Consts.STAGE_MAX).All(clearedStageIds.Contains));
        }

        public void Unlock()
        {
            _isUnlocked = true;
        }
    }
}
