/*
 * Input state for dragging piece groups: Init first, then Update each frame, exposing any held
 * group, the mouse delta and an enable switch.
 */
using UnityEngine;

using Libs;

namespace ElnoDex
{
    public interface IInputStateManager
    {
        Option<PieceGroup> operatingGroup
        {
            get;
        }

        Vector3 mouseDelta
        {
            get;
        }

        void Init();

        void SetHold(PieceGroup current);
        void Update();
        void SetEnabled(bool enabled);
    }
}
