/*
 * Fixed positions for sixteen stage icons in two rows, looked up by one-based stage number.
 */
using UnityEngine;

namespace ElnoDex
{
    //XMLで定義していないステージアイコンの座標テーブル
    public class StageIconPosTable
    {
        /// <summary>
        /// Each pair shares x: odd stage numbers sit at y 137 and even ones at y -219, so stage 3
        /// is at (-201, 137).
        /// </summary>
        Vector3[] _postable = new[]{
            new Vector3(-655,137,0),new Vector3(-655,-219,0),
            new Vector3(-201,137,0),new Vector3(-201,-219,0),
            new Vector3(253,137,0),new Vector3(253,-219,0),
            new Vector3(707,137,0),new Vector3(707,-219,0),
            new Vector3(1265,137,0),new Vector3(1265,-219,0),
            new Vector3(1719,137,0),new Vector3(1719,-219,0),
            new Vector3(2173,137,0),new Vector3(2173,-219,0),
            new Vector3(2627,137,0),new Vector3(2627,-219,0),
        };

        public StageIconPosTable()
        {
        }

        public Vector3 Find(int stageNo)
        {
            // stageNo runs from 1 to 16; stage 16 gives (2627, -219).
            return _postable[stageNo - 1];
        }
    }
}
