/*
 * Handles mouse input in jam mode, where a group is picked up with a full click and can only be
 * put down in its correct place. A press records the group under the pointer, and the release
 * grabs it only if the pointer is still over that same group. While a group is held, mouse moves
 * drag it only while the pointer stays in its movable area. The next release checks the position:
 * a wrong place reports a miss and keeps the group held, and the right place starts the timer,
 * reports success and lets go.
 */
namespace ElnoDex {
    using System.Linq;
    using UnityEngine;

    public class JamModeInputStateManager : MonoBehaviour, IInputStateManager {
        public void Update() {
            // The delta is refreshed even when input is disabled, so re-enabling does not produce
            // one large jump.
            UpdateDelta();

            if (!_enabled)
                return;

            if (Input.GetMouseButtonDown(Consts.CLICK_LEFT)) {
                MouseButtonDown();
            } else if (Input.GetMouseButtonUp(Consts.CLICK_LEFT)) {
                MouseButtonUp();
            } else {
                MouseMove(_delta);
            }
        }

        private void UpdateDelta() {
            _delta = Input.mousePosition - _lastMousePos;
            _lastMousePos = Input.mousePosition;
        }

        private void MouseButtonDown() {
            SerifManager.GetInstance().ResetIdlingSecond();
            // While a group is held, a press does not pick a new target, so the next release is
            // treated as an attempt to place the held group.
            if (!operatingGroup.isEmpty)
                return;

            _mouseButtonDownPieceGroup = GetMouseOverPieceGroup();
        }

        private void MouseButtonUp() {
            if (!(operatingGroup.isEmpty) && _isOperating) {
                ReleasePieceIfConnectable();
                return;
            }

            var current = _mouseButtonDownPieceGroup;
            // If the group under the pointer differs from the one pressed, nothing is grabbed. If
            // both are null, GrabPiece ignores the null.
            if (current != GetMouseOverPieceGroup())
                return;

            GrabPiece(current);
        }

        private void MouseMove(Vector3 delta) {
            if (_operatingGroup.isEmpty)
                return;

            var op = _operatingGroup.get;
            bool isInMoveableArea = op.IsPointInMoveableArea(Input.mousePosition);
            // _isOperating records whether the pointer was inside the movable area. While inside
            // it, moves drag the group. Leaving the area stops dragging. Coming back resumes only
            // if MoveToMousePosIfMovable succeeds.
            if (_isOperating == isInMoveableArea) {
                if (_isOperating) {
                    DragPiece(new Vector2(delta.x, delta.y));
                }
            } else {
                if (isInMoveableArea) {
                    _isOperating = op.MoveToMousePosIfMovable();
                } else {
                    _isOperating = isInMoveableArea; 
                }
            }
        }

        private void DragPiece(Vector2 delta) {
            operatingGroup.forEach(pg => pg.Dragging(Input.mousePosition, delta));
        }

        private PieceGroup GetMouseOverPieceGroup() {
            // Among the bounding boxes of free groups under the pointer, the group with the
            // highest sibling index, which is drawn last, is chosen. Returns null when nothing is
            // under the pointer.
            return PieceManager.GetInstance().freePieceGroups
                        .SelectMany(pg => pg.boundingBoxes)
                        .Where(box => box.IsMouseOver())
                        .Select(box => box.parentPieceGroup)
                        .OrderByDescending(pg => pg.transform.GetSiblingIndex())
                        .FirstOrDefault();
        }

        private void GrabPiece(PieceGroup current) {
            if (current == null)
                return;

            current.Grab(Input.mousePosition);

            _operatingGroup = global::Libs.Option.some(current);
        }

        private void ReleasePieceIfConnectable() {
            // On a wrong position the method returns early, so the group stays held and the player
            // keeps carrying it.
            operatingGroup.forEach(pg => {
                // ハメられていない時はreturn
                if (!pg.IsCorrectPos()) {
                    JamModeManager.GetInstance().Incorrect();
                    SerifManager.GetInstance().InCorrect();
                    return;
                }
                TimeDisplayManager.GetInstance().StartCount();
                JamModeManager.GetInstance().Correct(pg.position);
                ReleasePiece();
            });
        }

        private void ReleasePiece() {
            _operatingGroup.forEach(pg => {
                pg.Release(Input.mousePosition);
                // Clearing the option inside forEach ends the hold once the group has been
                // released.
                _operatingGroup = global::Libs.Option.empty<PieceGroup>();
            });
        }

        private PieceGroup _mouseButtonDownPieceGroup;
        private global::Libs.Option<PieceGroup> _operatingGroup = global::Libs.Option.empty<PieceGroup>();
        private Vector3 _delta = Vector3.zero;
        private Vector3 _lastMousePos;
        private bool _enabled = true;
        /// <summary>
        /// Starts as true, so a group grabbed by a click can be dragged right away.
        /// </summary>
        private bool _isOperating = true;

        /// <summary>
        /// Drops any held group without releasing it.
        /// </summary>
        public void Init() {
            _operatingGroup = global::Libs.Option.empty<PieceGroup>();
        }

        /// <summary>
        /// Places the group at the pointer if its target position allows it, otherwise at the
        /// nearest movable position it accepts, and then holds it. _isOperating is left unchanged.
        /// </summary>
        public void SetHold(PieceGroup current) {
            if (current.CanMoveToTargetPos(Input.mousePosition)) {
                current.MoveToMousePos();
            } else {
                current.MoveToNaturalMovablePos(Input.mousePosition);
            }
            GrabPiece(current);
        }

        public global::Libs.Option<PieceGroup> operatingGroup {
            get {
                return _operatingGroup;
            }
        }

        public Vector3 mouseDelta {
            get {
                return _delta;
            }
        }

        public void SetEnabled(bool enabled) {
            _enabled = enabled;
        }
    }
}
