/*
 * Achievement master data: each achievement's id, name and description, the prerequisites that
 * gate an achievement, and array wrappers that look entries up by id and return Option results.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace ElnoDex.Model.Master
{
    //実績マスター
    [Serializable]
    public class Achievement
    {
        public int id;
        public string name;
        public string description;

        private Achievement()
        {
        }

        public Achievement(int id, string name, string description)
        {
            this.id = id;
            this.name = name;
            this.description = description;
        }
    }

    //UNlOCKされていない実績
    [Serializable]
    public class AchievementPrerequisite
    {
        public int id;
        public int[] prerequisites;
        public bool is_all_clear;
    }

    [Serializable]
    public class AchievementPrerequisites
    {
        public AchievementPrerequisite[] achievementPrerequisites;

        public global::Libs.Option<AchievementPrerequisite> Find(int achievementId)
        {
            var prerequisite = achievementPrerequisites.FirstOrDefault(a => a.id == achievementId);
            // The first entry with the id wins on duplicates; no match gives an empty Option.
            return prerequisite != null ? global::Libs.Option.some(prerequisite) : global::Libs.Option.empty<AchievementPrerequisite>();
        }
    }

    [Serializable]
    public class Achievements
    {
        public Achievement[] achievements;

        public Achievements()
        {
            // Fills placeholder entries numbered 1 through Consts.AchievementCount with empty name
            // and description, so ids are one-based.
            achievements = new Achievement[Consts.AchievementCount];

            for (int i = 0; i < Consts.AchievementCount;i++ )
            {
                achievements[i] = new Achievement(i+1,string.Empty,string.Empty);
            }
        }

        public Achievements(List<Achievement> list)
        {
            // ToArray copies the list's current contents, so later changes to the list don't reach
            // achievements.
            achievements = list.ToArray();
        }

        public global::Libs.Option<Achievement> Find(int achievementId)
        {
            // The predicate also accepts a null entry, so a null reached before the matching id
            // stops the search and Find returns empty.
            var achievement = achievements.FirstOrDefault(a => (a == null || a.id == achievementId));
            return achievement != null ? global::Libs.Option.some(achievement) : global::Libs.Option.empty<Achievement>();
        }

        public List<Achievement> All()
        {
            // Returns a new list; adding or removing entries there leaves the array unchanged.
            return achievements.ToList();
        }
    }
}
