/*
 * Provides a red, fully transparent UI image that serves as a hit area for a piece group. Create
 * builds a GameObject with this component and calls Init, which caches the RectTransform, parents
 * it and clears the owning group; SetParentGroup attaches the group later. The overlap tests hand
 * off to a RectTransform extension that takes an optional move offset. IsMouseOver checks the
 * cursor against the rect scaled by the group's canvas. In the editor, OnDrawGizmos draws four
 * long red guide lines through the box's edges.
 */
using ExtensionMethods;
using Libs;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElnoDex
{
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(Image))]
    public class BoundingBox : MonoBehaviour
    {
        // OnDragEventメソッドのデリゲート
        public delegate void OnDragEvent(PointerEventData eventData);
        // OnPointerDownEventメソッドのデリゲート
        public delegate void OnPointerDownEvent(PointerEventData eventData);
        // OnPointerUpEventメソッドのデリゲート
        public delegate void OnPointerUpEvent(PointerEventData eventData);

        /// <summary>
        /// Cached in Init; it stays null until Create has run.
        /// </summary>
        private RectTransform _rectTransform;
        /// <summary>
        /// Empty until SetParentGroup is called; parentPieceGroup turns the empty case into null.
        /// </summary>
        private Option<PieceGroup> _parentGroup;

        /// <summary>
        /// インスタンスの破棄
        /// </summary>
        private void OnDestroy()
        {
            _rectTransform = null;
            _parentGroup = null;
        }

        #region インスタンス生成
        /// <summary>
        /// インスタンス生成 + 初期化
        /// </summary>
        /// <param name="parent">親</param>
        /// <returns>生成インスタンス</returns>
        public static BoundingBox Create(Transform parent)
        {
            // GameObject生成
            GameObject go = new GameObject("boundingBox");
            // The RequireComponent attributes make this AddComponent also add a CanvasRenderer and
            // an Image, so Init can fetch the Image directly.
            BoundingBox instance = go.AddComponent<BoundingBox>();
            // 初期化
            instance.Init(parent);
            return instance;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="parent">親</param>
        private void Init(Transform parent)
        {
            // A new box starts with no owning group, even if the object is reused.
            _parentGroup = Option.empty<PieceGroup>();
            _rectTransform = GetComponent<RectTransform>();
            // 親の設定
            _rectTransform.SetParent(parent);
            // Color.red (1,0,0,1) minus (0,0,0,1) gives (1,0,0,0): red with alpha zero, so the
            // image is present but invisible.
            GetComponent<Image>().color = Color.red - new Color(0,0,0,1);
        }
        #endregion
        public bool IsInTargetRects(List<RectTransform> targets, RectTransform parentCanvas)
        {
            // A zero delta tests the box where it stands now.
            return _rectTransform.IsInTargetRects(targets, parentCanvas, Vector2.zero);
        }
        /// <summary>
        /// With moveDelta the caller can test where the box would be after a move without moving
        /// it.
        /// </summary>
        public bool IsInTargetRects(List<RectTransform> targets, RectTransform parentCanvas, Vector2 moveDelta)
        {
            return _rectTransform.IsInTargetRects(targets, parentCanvas, moveDelta);
        }

        /// <summary>
        /// Returns the cached component, so it is null before Init.
        /// </summary>
        public RectTransform rectTransform
        {
            get
            {
                return _rectTransform;
            }
        }

        //オブジェクト描画
        void OnDrawGizmos()
        {
            //オブジェクトを取得
            RectTransform rectTransform = this.transform as RectTransform;

            //オブジェクトの正確な座標計算
            var deltaX = (this.transform.position.x - this.transform.localPosition.x);
            // The gizmo code reads this.transform rather than the cached field, so it also works
            // in edit mode before Init has run.
            var deltaY = (this.transform.position.y - this.transform.localPosition.y);

            // The terms reduce to position.x minus width times pivot times lossy scale. For
            // example, position.x 500, width 100, pivot 0.5 and scale 1 give left 450 and right
            // 550.
            var left = this.transform.localPosition.x - (rectTransform.sizeDelta.x * rectTransform.pivot.x) * this.transform.lossyScale.x + deltaX;
            var right = this.transform.localPosition.x + (rectTransform.sizeDelta.x * (1.0f - rectTransform.pivot.x)) * this.transform.lossyScale.x + deltaX;
            var bottom = this.transform.localPosition.y - (rectTransform.sizeDelta.y * rectTransform.pivot.y) * this.transform.lossyScale.y + deltaY;
            var top = this.transform.localPosition.y + (rectTransform.sizeDelta.y * (1.0f - rectTransform.pivot.y)) * this.transform.lossyScale.y + deltaY;

            //オブジェクト描画設定
            var maxValue = 100000f;
            // Lines run from -100000 to 100000, so each edge appears as a guide across the whole
            // view.
            var minValue = -maxValue;
            // Alpha 100 out of 255 keeps the guides semi-transparent.
            Gizmos.color = new Color32(255, 0, 0, 100);

            //四角形を描画
            Gizmos.DrawLine(new Vector3(left, minValue, 0), new Vector3(left, maxValue, 0));
            Gizmos.DrawLine(new Vector3(right, minValue, 0), new Vector3(right, maxValue, 0));
            Gizmos.DrawLine(new Vector3(minValue, top, 0), new Vector3(maxValue, top, 0));
            Gizmos.DrawLine(new Vector3(minValue, bottom, 0), new Vector3(maxValue, bottom, 0));
        }

        /// <summary>
        /// Replaces any group set earlier.
        /// </summary>
        public void SetParentGroup(PieceGroup parent)
        {
            _parentGroup = Option.some(parent);
        }

        public PieceGroup parentPieceGroup
        {
            get { return _parentGroup.isEmpty ? null : _parentGroup.get; }
        }

        /// <summary>
        /// The mouse position is in screen pixels. parentPieceGroup is dereferenced below, so
        /// SetParentGroup must have been called first.
        /// </summary>
        public bool IsMouseOver()
        {
            // rect is measured from the pivot, so the pivot's world position is the origin of the
            // test; with the usual centred pivot that is the box's centre.
            var center = new Vector2(_rectTransform.position.x, _rectTransform.position.y);
            // The mouse point is made relative to that origin and turned into canvas direction
            // before the Contains test against the scaled rect.
            var checkCenter = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - center;

            // 座標判定
            return _rectTransform.rect.Scale(parentPieceGroup.parentCanvas).
                Contains(parentPieceGroup.parentCanvas.InverseTransformDirection(checkCenter));
        }
    }

}
