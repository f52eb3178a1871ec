/*
 * Serializable character master rows: id, image name and the ids of its serifs, plus an array
 * wrapper.
 */
using System;

namespace ElnoDex.Model.Master
{
    //キャラクターマスター
    [Serializable]
    public class Character
    {
        public int id;
        public string image_name;
        public int[] serif_ids;
    }

    [Serializable]
    public class Characters
    {
        public Character[] characters;
    }
}
