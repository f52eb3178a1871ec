/*
 * Saved user settings and jam progress; Default gives version 1, BGM and sound effects on,
 * windowed mode, selection 1, and zero jam plays and points.
 */
using System;

namespace ElnoDex.Model.SaveData
{
    [Serializable]
    public struct UserData
    {
        public int version;
        public bool bgm;
        public int selection;
        public bool se;
        public bool fullscreen;
        public int playJamCount;
        public int jamPoint;

        public static UserData Default()
        {
            return new UserData
            {
                version = 1,
                bgm = true,
                selection = 1,
                se = true,
                fullscreen = false,
                playJamCount = 0,
                jamPoint = 0,
            };
        }
    }
}
