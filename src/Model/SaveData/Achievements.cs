/*
 * Saved achievement state: a format version and the unlocked ids, with Default giving version 1
 * and nothing unlocked.
 */
using System;

namespace ElnoDex.Model.SaveData
{
    [Serializable]
    public struct Achievements
    {
        public const int Version = 1;
        public const int NumAchievements = 34;

        public int version;
        public int[] unlocked;

        public static Achievements Default()
        {
            return new Achievements
            {
                version = Version,
                unlocked = new int[] { }
            };
        }
    }
}
