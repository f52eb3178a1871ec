/*
 * Keeps one or more puzzle pieces together as a single draggable UI group, along with the bounding
 * boxes used for area and overlap tests. SetPuzzleArea stores the solved position, the canvas and
 * the area transforms in static fields shared by every group, so it must run before groups are
 * placed or dragged. Init turns a single piece into a group. Grab, Dragging and Release then move
 * the group by pointer deltas while its boxes stay inside allowed areas. On release the group is
 * either fixed at the solved position or offered to PieceManager for connection, and Connect pulls
 * another group's pieces, boxes and links into this one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ElnoDex.Libs;
using ElnoDex.Service;
using ExtensionMethods;

namespace ElnoDex
{
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(Image))]
    public class PieceGroup : MonoBehaviour
    {
        /// <summary>
        /// Distance limit of 30 units, used both for snapping to the solved local position and for
        /// the world distance between two groups that may connect.
        /// </summary>
        private static readonly float _threshold = 30f;
        /// <summary>
        /// Solved local position, shared by all groups; a piece's place in the image comes from its
        /// box offset inside the group, so every group solves at this one position.
        /// </summary>
        private static Vector3 _correctPos;
        private List<Piece> _pieces;
        private bool _initialized;
        private List<BoundingBox> _boundingBoxes;
        private RectTransform _rectTransform;
        /// <summary>
        /// Ids of pieces this group can still join; each connection removes the ids now inside the
        /// merged group.
        /// </summary>
        private List<int> _links;
        /// <summary>
        /// Union of the boxes' local rects, recomputed after Init and after each Connect.
        /// </summary>
        private Rect _compoundedRect;
        private static List<RectTransform> _tempPieceAreas;
        private static RectTransform _canvas;
        private static RectTransform _edgePiecePos;
        private static RectTransform _notEdgePiecePos;

        /// <summary>
        /// Must be called before any group is positioned or dragged, because the static canvas and
        /// area transforms it fills are read by the movement and area checks.
        /// </summary>
        public static void SetPuzzleArea(PuzzleArea puzzleArea,RectTransform canvas)
        {
            _correctPos = puzzleArea.Location;
            _canvas = canvas;
            FindAreas();
        }

        private static void FindAreas()
        {

            // Every object tagged TempPieceArea becomes an extra area that single pieces may be
            // dragged into.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("TempPieceArea");
            _tempPieceAreas = gos.Select(obj => obj.GetComponent<RectTransform>()).ToList();
            _edgePiecePos = GetRectTransformByObjectName("ImageEdgePiecesPos");
            _notEdgePiecePos = GetRectTransformByObjectName("ImageNotEdgePiecesPos");
        }

        private void OnDestroy()
        {
            _pieces.Clear();
            _pieces = null;
            _rectTransform = null;
            _links.Clear();
            _links = null;
            _boundingBoxes.Clear();
            _boundingBoxes = null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// The piece list is created here so that AddPiece in Init has a list to add to.
        /// </summary>
        private void Awake()
        {
            _pieces = new List<Piece>();
            _initialized = false;
        }

        /// <summary>
        /// The order matters: the piece is added before the box is sized, because
        /// AdjustBoundingBoxSize reads the first piece's spec. The links are copied into a new list
        /// so that merges don't touch the piece spec. SetUpRectTransform then resets the group
        /// origin, and the box, as a child, moves with it.
        /// </summary>
        public void Init(Piece piece)
        {
            transform.SetParent(piece.transform.parent);
            AddPiece(piece);
            _links = piece.spec.links.ToList();
            _boundingBoxes = new List<BoundingBox>();
            BoundingBox box = BoundingBox.Create(transform);
            AdjustBoundingBoxSize(box);
            AddBoundingBox(box);
            SetUpRectTransform();
            DisableRaycastTarget();
            UpdateCompoundedRect();
            _initialized = true;
        }

        /// <summary>
        /// Jam mode parks the group off screen at world x 2000; otherwise it goes to a random spot
        /// in the piece area.
        /// </summary>
        public void SetUpPosition(bool isJam)
        {
            if (isJam)
            {
                MoveToOutOfWindow();
            }
            else
            {
                MoveToRandomPieceAreaPos();
            }
        }

        /// <summary>
        /// Positions are equalized first, so that pieces and boxes reparented from the other group
        /// keep offsets that match the solved layout. Links are merged before the pieces move,
        /// because RemoveConnectedLink reads the other group's pieces. The other group ends up with
        /// no pieces or boxes but is not destroyed here.
        /// </summary>
        public PieceGroup Connect(PieceGroup pieceGroup)
        {
            EqualizePosition(pieceGroup);
            MergeLinks(pieceGroup);
            pieceGroup._pieces.ForEach(piece => {
                AddPiece(piece);
            });
            pieceGroup._boundingBoxes.ForEach(box => {
                AddBoundingBox(box);
            });
            _boundingBoxes.ForEach(box =>
            {
                // Each box is moved to the end of the sibling order, after all the pieces, keeping
                // the boxes in list order.
                AdjustBoundingBoxRenderingOrder(box);
            });
            pieceGroup.RemoveAllPieces();
            pieceGroup.RemoveAllBoundingBoxes();
            UpdateMaskShaderService.Instance.UpdateByConnect(_pieces);
            UpdateCompoundedRect();
            return this;
        }

        public void ConnectEffect()
        {
            _pieces.ForEach(p =>
            {
                PieceConnectEffect.Create(p);
            });
        }

        /// <summary>
        /// Built from each box's rect only, not from the boxes' world positions.
        /// </summary>
        private void UpdateCompoundedRect()
        {
            List<Rect> rects = _boundingBoxes.Select(box => box.rectTransform.rect).ToList();
            _compoundedRect = RectUtils.Concat(rects);
        }

        private void EqualizePosition(PieceGroup group)
        {
            _rectTransform.position = group._rectTransform.position;
        }

        /// <summary>
        /// Example: A has pieces {1} and links {2,5}; B has pieces {2} and links {1,3}. B drops 1
        /// and becomes {3}, A drops 2 and becomes {5}, and A ends with {5,3}.
        /// </summary>
        private void MergeLinks(PieceGroup pieceGroup)
        {
            pieceGroup.RemoveConnectedLink(this);
            RemoveConnectedLink(pieceGroup);
            _links.AddRange(pieceGroup._links);
            _links = _links.Distinct().ToList();
        }

        /// <summary>
        /// Three checks, in this order: the groups share a link, all of the target's boxes are
        /// inside the puzzle area, and the world offset is at most 30 and this group can move by it
        /// with every box staying inside allowed areas.
        /// </summary>
        public bool CanConnect(PieceGroup target)
        {
            if (!IsAdjacent(target))
            {
                return false;
            }
            var areas = new List<RectTransform>();
            areas.Add(PuzzleAreaManager.GetInstance().puzzleArea.moveableArea);
            if (target._boundingBoxes.Exists(obj => !obj.IsInTargetRects(areas, _canvas)))
            {
                return false;
            }
            var deltaPos = target._rectTransform.position - _rectTransform.position;
            return deltaPos.magnitude <= _threshold && CanMove(deltaPos);
        }

        /// <summary>
        /// The group's own rect is left at zero size, so area tests rely on the bounding boxes
        /// instead.
        /// </summary>
        public void SetUpRectTransform()
        {
            _rectTransform = GetComponent<RectTransform>();
            _rectTransform.sizeDelta = Vector2.zero;
            _rectTransform.position = Vector3.zero;
            _rectTransform.localScale = Vector3.one;
        }

        public void SetRenderingOrder(int order)
        {
            transform.SetSiblingIndex(order);
        }

        /// <summary>
        /// Only single-piece groups inside the piece or puzzle area are sorted; edge pieces head to
        /// one target and the rest to another, with SortEffect doing the movement.
        /// </summary>
        public void Sort()
        {
            if (!IsSortable())
            {
                return;
            }
            var destination = IsEdge() ? _edgePiecePos : _notEdgePiecePos;
            SortEffect.Create(destination, this);
        }

        public void Spread()
        {
            if (IsSortable())
            {
                MoveToRandomPieceAreaPos();
            }
        }

        /// <summary>
        /// Moves the whole group so that the first box's world position lands on worldPos. For
        /// example, a box at (100,50) with a target of (130,40) shifts the group by (30,-10).
        /// </summary>
        public void MoveTo(Vector3 worldPos)
        {
            _rectTransform.position += (worldPos - _boundingBoxes[0].rectTransform.position);
        }

        /// <summary>
        /// Sets the local position, unlike MoveTo, which works in world space.
        /// </summary>
        public void MoveToCorrectPos()
        {
            _rectTransform.localPosition = _correctPos;
        }

        /// <summary>
        /// Input.mousePosition is used directly as the world position.
        /// </summary>
        public bool MoveToMousePosIfMovable()
        {
            if (!CanMoveToTargetPos(Input.mousePosition))
            {
                return false;
            }
            MoveToMousePos();
            return true;
        }

        public void MoveToMousePos()
        {
            MoveTo(Input.mousePosition);
        }

        public void FixToCorrectPos()
        {
            MoveToCorrectPos();
            Fix();
        }
        public void SetPosition(Vector3 pos)
        {
            _rectTransform.localPosition = pos ;
        }

        /// <summary>
        /// The margin is half of the first box's width and height, multiplied by the canvas scale.
        /// </summary>
        private void MoveToRandomPieceAreaPos()
        {
            Vector2 margin = new Vector2(
                _boundingBoxes[0].rectTransform.rect.width / 2 * _canvas.localScale.x,
                _boundingBoxes[0].rectTransform.rect.height / 2 * _canvas.localScale.y
            );
            MoveTo(PieceAreaManager.GetInstance().pieceArea.RandomPos(margin));
        }

        private void MoveToOutOfWindow()
        {
            MoveTo(new Vector3(
                2000,
                0,
                0
            ));
        }

        /// <summary>
        /// A group of more than one piece is never sortable; otherwise at least one box must lie in
        /// the piece area or the puzzle area.
        /// </summary>
        private bool IsSortable()
        {
            if (_pieces.Count > 1)
            {
                return false;
            }
            var areas = new List<RectTransform>();
            areas.Add(PieceAreaManager.GetInstance().pieceArea.moveableArea);
            areas.Add(PuzzleAreaManager.GetInstance().puzzleArea.moveableArea);
            return _boundingBoxes.Exists(obj => obj.IsInTargetRects(areas, _canvas));
        }

        private  bool IsEdge()
        {
            return _pieces.Exists(obj => obj.IsEdge());
        }

        private static RectTransform GetRectTransformByObjectName(string objectName)
        {
            return GameObject.Find(objectName).GetComponent<RectTransform>();
        }

        private void AddPiece(Piece piece)
        {
            _pieces.Add(piece);
            piece.transform.SetParent(transform);
        }

        private void AddBoundingBox(BoundingBox box)
        {
            _boundingBoxes.Add(box);
            box.transform.SetParent(transform);
            box.SetParentGroup(this);
        }

        /// <summary>
        /// Removes from this group's links the id of every piece in the given group, since those
        /// pieces are about to be joined.
        /// </summary>
        private void RemoveConnectedLink(PieceGroup pieceGroup)
        {
            pieceGroup._pieces
                .Where(piece => _links.Contains(piece.spec.id))
                .ToList()
                .ForEach(obj =>
                {
                    _links.Remove(obj.spec.id);
                });
        }

        /// <summary>
        /// The box takes the piece body's size and is placed at the body centre offset by the uv
        /// corner. Y is negated because uv top counts downward; for example, left 100, top 50 and
        /// centre (40,30) give (140,-80).
        /// </summary>
        private void AdjustBoundingBoxSize(BoundingBox box)
        {
            Model.Mask.Piece spec = _pieces.First().spec;
            Vector2 pCenter = spec.body.Center();
            box.rectTransform.sizeDelta = spec.body.Size();
            box.rectTransform.localPosition = new Vector2(
                spec.uv.left + pCenter.x,
                -spec.uv.top - pCenter.y
            );
        }

        private void AdjustBoundingBoxRenderingOrder(BoundingBox box) {
            box.transform.SetSiblingIndex(_pieces.Count + _boundingBoxes.Count);
        }

        /// <summary>
        /// Brings the group to the front, changes the cursor and plays a grab sound chosen by area.
        /// </summary>
        public void Grab(Vector2 position)
        {
            RenderingOrderManager.GetInstance().Tapped(this);
            MouseCursorManager.GrabPiece();
            PlayGrabSe(position);
        }

        /// <summary>
        /// A pointer outside every area ends the drag as a release would, but without the release
        /// sound. A delta that would push any box out of the allowed areas is dropped whole rather
        /// than partly applied.
        /// </summary>
        public void Dragging(Vector2 position, Vector2 delta)
        {
            if (!IsPointInMoveableArea(position))
            {
                StopMovement();
                return;
            }

            if (CanMove(delta))
            {
                _rectTransform.position += new Vector3(delta.x, delta.y, 0);
            }
        }

        public void Release(Vector2 position)
        {
            PlayReleaseSe(position);
            StopMovement();
        }

        /// <summary>
        /// The solved position is checked first. A connection is only tried when some box overlaps
        /// the puzzle area, and the cursor is reset in every case.
        /// </summary>
        private void StopMovement()
        {
            var puzzleArea = new List<RectTransform>();
            puzzleArea.Add(PuzzleAreaManager.GetInstance().puzzleArea.moveableArea);
            if (IsCorrectPos())
            {
                CorrectPos();
                SerifManager.GetInstance().Correct();
            }
            else if (IsOverlapped(puzzleArea))
            {
                PieceManager.GetInstance().ConnectIfConnectable(this);
            }
            MouseCursorManager.ReleasePiece();
        }

        private void PlayGrabSe(Vector2 pos)
        {
            if (IsInTargetArea(PieceAreaManager.GetInstance().pieceArea.moveableArea, pos))
            {
                EventSePlayer.currentSePlayer.GrabInPieceArea();
                return;
            }
            EventSePlayer.currentSePlayer.GrabInPuzzleArea();
        }

        /// <summary>
        /// Returns true while the group is still moving. With moveDelta 500 and a deltaTime of
        /// 0.02, it snaps within 10 units. At a distance of 200 the step is max(199.98,500)*0.02 =
        /// 10, and at 1000 it is 19.998, so the speed is at least moveDelta per second.
        /// </summary>
        public bool FinishJamModeEffect(Vector2 destination,float moveDelta)
        {
            Vector2 delta = destination -new Vector2(transform.localPosition.x, transform.localPosition.y) ;
            float distance = delta.magnitude;
            if(distance < moveDelta * Time.deltaTime)
            {
                transform.localPosition = new Vector3(destination.x, destination.y, 0);
                return false;
            }
            else
            {
                float stepLength = Mathf.Max((distance * 0.9999f),moveDelta)  * Time.deltaTime;
                Vector2 step = delta.normalized * stepLength;
                transform.Translate(new Vector3(step.x, step.y, 0));
                return true;
            }
        }

        private void PlayReleaseSe(Vector2 pos)
        {
            if (IsInTargetArea(PieceAreaManager.GetInstance().pieceArea.moveableArea, pos))
            {
                EventSePlayer.currentSePlayer.ReleaseInPieceArea();
                return;
            }
            EventSePlayer.currentSePlayer.ReleaseInPuzzleArea();
        }

        public bool IsPointInMoveableArea(Vector2 point)
        {
            var puzzleArea = PuzzleAreaManager.GetInstance().puzzleArea.moveableArea;
            var pieceArea = PieceAreaManager.GetInstance().pieceArea.moveableArea;
            return IsInTargetArea(puzzleArea, point)
                || IsInTargetArea(pieceArea,point)
                || _tempPieceAreas.Exists(area => IsInTargetArea(area,point));
        }

        /// <summary>
        /// The point's offset from the area's world position is turned into the area's local
        /// directions and tested against the area rect after Scale with the canvas.
        /// </summary>
        private bool IsInTargetArea(RectTransform area, Vector2 point)
        {
            Vector2 delta = point - new Vector2(area.position.x, area.position.y);
            return area.rect.Scale(_canvas).Contains(area.InverseTransformDirection(delta));
        }

        /// <summary>
        /// Fix runs first, so the finish check counts this group. The last piece plays the final
        /// sound, fades the BGM and notifies the canvas's ICanvasPuzzle; otherwise the normal
        /// correct sound plays.
        /// </summary>
        public void CorrectPos()
        {
            Fix();
            ISePlayer sePlayer = EventSePlayer.currentSePlayer;
            if (PieceManager.GetInstance().IsPuzzleFinish())
            {
                sePlayer.LastPieceConnect();
                SoundManager.GetInstance().FadeBgm(false, 1);
                var canvasPuzzle = _canvas.gameObject.GetComponent(typeof(ICanvasPuzzle)) as ICanvasPuzzle;
                canvasPuzzle.PuzzleFinished();
                return;
            }
            sePlayer.Correct();
        }

        /// <summary>
        /// Compares local positions; for example, an offset of (18,24) has a length of exactly 30
        /// and still counts as correct.
        /// </summary>
        public bool IsCorrectPos()
        {
            float distance = (_rectTransform.localPosition - _correctPos).magnitude;
            return distance <= _threshold;
        }

        private bool IsOverlapped(List<RectTransform> list)
        {
            return _boundingBoxes.Exists(obj => obj.IsInTargetRects(list,_canvas));
        }

        public bool CanMoveToTargetPos(Vector3 pos)
        {
            return CanMove(pos - _boundingBoxes[0].rectTransform.position);
        }

        /// <summary>
        /// Multi-piece groups may only move within the puzzle area, while single pieces may also
        /// use the piece area and the temp areas. Every box must fit after the delta is applied.
        /// </summary>
        private bool CanMove(Vector3 moveDelta)
        {
            var moveableAreas = new List<RectTransform>();
            moveableAreas.Add(PuzzleAreaManager.GetInstance().puzzleArea.moveableArea);
            if (_pieces.Count == 1)
            {
                moveableAreas.Add(PieceAreaManager.GetInstance().pieceArea.moveableArea);
                _tempPieceAreas.ForEach(area => {
                    moveableAreas.Add(area);
                });
            }
            return _boundingBoxes.All(box => box.IsInTargetRects(moveableAreas,_canvas, moveDelta));
        }

        /// <summary>
        /// The managers are told first, then the group snaps into place and loses its bounding
        /// boxes. After this, members that index _boundingBoxes[0] have no box to read.
        /// </summary>
        public void Fix()
        {
            PieceManager.GetInstance().CorrectPos(this);
            RenderingOrderManager.GetInstance().CorrectPos(this);
            _rectTransform.localPosition = _correctPos;
            DestroyAllBoundingBoxes();
            UpdateMaskShaderService.Instance.UpdateByFix(_pieces);
            _pieces.ForEach(piece =>
            {
                piece.Fix();
            });
        }

        /// <summary>
        /// True when any of this group's piece ids is in the other group's remaining links.
        /// </summary>
        private bool IsAdjacent(PieceGroup pieceGroup)
        {
            return _pieces.Select(p => p.spec.id)
                .Intersect(pieceGroup.remainingLinks)
                .Any();
        }

        private void RemoveAllPieces()
        {
            _pieces.Clear();
        }

        private void RemoveAllBoundingBoxes()
        {
            _boundingBoxes.Clear();
        }

        private void DestroyAllBoundingBoxes()
        {
            _boundingBoxes.ForEach(obj =>
            {
                // Unity objects that have already been destroyed compare equal to null, so they
                // are skipped.
                if (obj != null)
                {
                    Destroy(obj.gameObject);
                }
                obj = null;
            });
            _boundingBoxes.Clear();
        }

        /// <summary>
        /// Keeps the group's own Image from being hit by pointer raycasts.
        /// </summary>
        private void DisableRaycastTarget()
        {
            Image image = GetComponent<Image>();
            image.raycastTarget = false;
        }

        /// <summary>
        /// Projects from the puzzle area centre toward expectedPos as far as the combined movable
        /// rect allows, then steps back by half the first box. Example: centre (0,0), expected
        /// (200,100), xMax 400 and yMax 300 give scale min(2,3) = 2 and (400,200); a 60x40 box then
        /// lands at (370,180).
        /// </summary>
        public void MoveToNaturalMovablePos(Vector2 expectedPos)
        {
            Vector2 centerPos;
            Rect puzzleAreaRect = CreateFixPosAndScaleRect(PuzzleAreaManager.GetInstance().puzzleArea.moveableArea);
            centerPos = puzzleAreaRect.center;
            Vector2 centerToExpectedPos = expectedPos - centerPos;
            Vector2 sign = GetSignForCalculateMoveToNaturalMovablePos(expectedPos, centerPos);
            float scale = GetScaleForCalculateMoveToNaturalMovablePos(sign, centerPos, centerToExpectedPos);
            Vector2 pos = GetNaturalMovablePos(sign, scale, centerPos, centerToExpectedPos);
            MoveTo(pos);
        }

        private Vector2 GetSignForCalculateMoveToNaturalMovablePos(Vector2 expectedPos, Vector2 centerPos)
        {
            Vector2 centerToExpectedPos = expectedPos - centerPos;
            return new Vector2(Mathf.Sign(centerToExpectedPos.x), Mathf.Sign(centerToExpectedPos.y));
        }

        /// <summary>
        /// The smaller ratio wins, so the point reaches whichever limit is hit first.
        /// </summary>
        private float GetScaleForCalculateMoveToNaturalMovablePos(Vector2 sign, Vector2 centerPos, Vector2 centerToExpectedPos)
        {
            Rect areaRect = GetMovableAreaRect();
            float movableXLimit = sign.x == 1.0f ? areaRect.xMax : areaRect.xMin;
            float movableYLimit = sign.y == 1.0f ? areaRect.yMax : areaRect.yMin;
            float xLimitDistance = movableXLimit - centerPos.x;
            float yLimitDistance = movableYLimit - centerPos.y;
            float scaleX = xLimitDistance / centerToExpectedPos.x;
            float scaleY = yLimitDistance / centerToExpectedPos.y;
            return Mathf.Min(scaleX, scaleY);
        }

        private Vector2 GetNaturalMovablePos(Vector2 sign, float scale, Vector2 centerPos, Vector2 centerToExpectedPos)
        {
            Vector2 maxPossibleVectorToExpectedPos = centerToExpectedPos * scale;
            Rect rect = CreateFixPosAndScaleRect(boundingBoxes[0].rectTransform);
            Vector2 offset = new Vector2(rect.size.x / 2 * sign.x, rect.size.y / 2 * sign.y);
            return centerPos + maxPossibleVectorToExpectedPos - offset;
        }

        /// <summary>
        /// Needs at least one TempPieceArea, because Aggregate without a seed has no value for an
        /// empty sequence.
        /// </summary>
        private Rect GetMovableAreaRect()
        {
            var rects = _tempPieceAreas.Select(t => CreateFixPosAndScaleRect(t));
            return rects
                .Aggregate((sum, t) => sum.Concat(t))
                .Concat(CreateFixPosAndScaleRect(PuzzleAreaManager.GetInstance().puzzleArea.moveableArea))
                .Concat(CreateFixPosAndScaleRect(PieceAreaManager.GetInstance().pieceArea.moveableArea));
        }

        /// <summary>
        /// The rect's position is replaced by the transform's world position, giving a rect in
        /// canvas-scaled world units.
        /// </summary>
        private Rect CreateFixPosAndScaleRect(RectTransform rectTransform)
        {
            Rect r = rectTransform.rect.Scale(_canvas);
            r.position = new Vector2(rectTransform.position.x, rectTransform.position.y);
            return r;
        }

        /// <summary>
        /// Returns the live list, so callers see later merges.
        /// </summary>
        public List<int> remainingLinks
        {
            get
            {
                return _links;
            }
        }

        public RectTransform canvas
        {
            get
            {
                return _canvas;
            }
        }

        /// <summary>
        /// The world position of the first box, which is also the reference point MoveTo uses.
        /// </summary>
        public Vector3 position
        {
            get
            {
                return _boundingBoxes[0].rectTransform.position;
            }
        }

        /// <summary>
        /// Saves the group's local position together with the ids of its pieces.
        /// </summary>
        public Model.SaveData.PieceGroupCondition ToPieceGroupCondition()
        {
            var t = _rectTransform.localPosition;
            return new Model.SaveData.PieceGroupCondition()
            {
                piece_ids = ContainingPieceIds,
                x = t.x,
                y = t.y
            };
        }

        public int[] ContainingPieceIds
        {
            get
            {
                return _pieces.Select(p => p.Id).ToArray();
            }
        }

        public bool ContainsPiece(int id)
        {
            return _pieces.Exists(piece => piece.Id == id);
        }

        public List<Piece> pieces
        {
            get
            {
                return _pieces;
            }
        }

        public Rect compoundedRect
        {
            get
            {
                return _compoundedRect;
            }
        }

        public List<BoundingBox> boundingBoxes
        {
            get
            {
                return _boundingBoxes;
            }
        }

        public RectTransform parentCanvas
        {
            get
            {
                return _canvas;
            }
        }
    }
}
