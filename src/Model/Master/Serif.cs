/*
 * Serializable serif master rows and their array wrapper, with a copy constructor that duplicates
 * the id, text and condition type.
 */
using System;

namespace ElnoDex.Model.Master
{
    //セリフマスター
    [Serializable]
    public class Serif
    {
        public int id;
        public string serif;
        public int condition_type;//シリフ表現の指定用
        public Serif(Serif origin)
        {
            this.id = origin.id;
            this.serif = origin.serif;
            this.condition_type = origin.condition_type;
        }
    }

    [Serializable]
    public class Serifs
    {
        public Serif[] serifs;
    }
}
