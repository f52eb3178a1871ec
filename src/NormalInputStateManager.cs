/*
 * Handles mouse input in normal mode, using press-drag-release. A press grabs the topmost free
 * group under the pointer, mouse moves drag it, and a release drops it wherever it is. A held
 * group is also dropped as soon as the pointer leaves its movable area. Update runs one action per
 * frame, in that order of precedence, and skips all of them while input is disabled.
 */
namespace ElnoDex {
    using System.Linq;
    using ElnoDex.Repository;
    using ElnoDex.Factory.PuzzleFactories;
    using UnityEngine;

    public class NormalInputStateManager : MonoBehaviour, IInputStateManager {
        public void Update() {
            // The delta is refreshed even when disabled, so re-enabling does not produce one large
            // jump.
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
            // Ignores a press while a group is already held.
            if (!operatingGroup.isEmpty)
                return;

            _mouseButtonDownPieceGroup = GetMouseOverPieceGroup();

            if (_mouseButtonDownPieceGroup != null)
                GrabPiece(_mouseButtonDownPieceGroup);
        }

        private void MouseButtonUp() {
            if (!operatingGroup.isEmpty)
                ReleasePiece();
        }

        private void MouseMove(Vector3 delta) {
            if (operatingGroup.isEmpty)
                return;

            DragPiece(new Vector2(delta.x, delta.y));
        }

        private void DragPiece(Vector2 delta) {
            operatingGroup.forEach(pg => {
                // The area is checked at every move, so dragging outside it drops the group where
                // it last was.
                if (!pg.IsPointInMoveableArea(Input.mousePosition)) {
                    ReleasePiece();
                } else {
                    pg.Dragging(Input.mousePosition, delta);
                }
            });
        }

        /// <summary>
        /// Among free groups with a bounding box under the pointer, the one with the highest
        /// sibling index, which is drawn on top, wins. Returns null if none.
        /// </summary>
        private PieceGroup GetMouseOverPieceGroup() {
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

        public void Init() {
        }

        /// <summary>
        /// Unlike jam mode, this moves the group straight to the pointer without checking its
        /// target position, then holds it.
        /// </summary>
        public void SetHold(PieceGroup current) {
            current.MoveToMousePos();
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
