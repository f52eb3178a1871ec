/*
 * Serializable JSON entry for a picture: movie flag, name, description and thumbnail.
 */
using System;

namespace ElnoDex.Model
{
    // 買い物モードの情報を格納しているjsonが参照する用の構造体
    [Serializable]
    public struct PictureSpec
    {
        public bool movie;

        public String name;
        public String description;

        public String thumbnail;
    }
}
