/*
 * Countdown timer contract: start or stop counting, call Update each frame, then read elapsed
 * seconds, remaining seconds and time-up.
 */
using UnityEngine;

namespace ElnoDex
{
    /// <summary>
    /// 買い物モードの残り時間を表す時間を制御するクラス
    /// </summary>
    public interface ITimeDisplay
    {
        void Update();

        void StartCount();
        void StopCount();

        void Dispose();

        float elapsedSecond
        {
            get;
        }

        float remainingSecond
        {
            get;
        }

        bool isTimeUp
        {
            get;
        }
    }
}
