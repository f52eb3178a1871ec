/*
 * Contract for one serif display: Display shows it, completion is polled or reported by a
 * callback, then it is logged or disposed.
 */
using System;
using UnityEngine;

namespace ElnoDex
{
    public interface ISerifDisplay
    {
        void Display();
        bool doesDisplayFinished { get; }
        System.Action finishedMethod { set; }
        void ToLog();
        void Dispose();
        void SetPosition(Vector2 localPos);
        void SetParent(Transform parent);
    }
}
