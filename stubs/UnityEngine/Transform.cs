// Stand-in for Unity's Transform and RectTransform: a tree with sibling order, positions through
// the parent chain (scale, no rotation), and a rect from sizeDelta and pivot.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
        }

        public Vector3 position
        {
            get
            {
                return (object)_parent == null
                    ? localPosition
                    : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            }
            set
            {
                localPosition = (object)_parent == null
                    ? value
                    : Vector3.Divide(value - _parent.position, _parent.lossyScale);
            }
        }

        public Vector3 lossyScale
        {
            get { return (object)_parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldScale = lossyScale;
            if ((object)_parent != null)
                _parent.children.Remove(this);
            else
                EngineLoop.roots.Remove(this);
            _parent = parent;
            if ((object)parent != null)
                parent.children.Add(this);
            else
                EngineLoop.roots.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = (object)parent == null ? worldScale : Vector3.Divide(worldScale, parent.lossyScale);
            }
            EngineLoop.Refresh(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>Finds a child by name, or a descendant by a path such as "a/b".</summary>
        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (var part in name.Split('/'))
            {
                current = current.children.Find(c => c.gameObject.name == part);
                if ((object)current == null)
                    return null;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return Siblings().IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            var siblings = Siblings();
            siblings.Remove(this);
            siblings.Insert(Mathf.Max(0, Mathf.Min(index, siblings.Count)), this);
        }

        private List<Transform> Siblings()
        {
            return (object)_parent == null ? EngineLoop.roots : _parent.children;
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        /// <summary>
        /// This returns the direction unchanged; Unity turns it by the inverse of the world
        /// rotation, which this stub does not model.
        /// </summary>
        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return direction;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // Anchors are ignored and the size is sizeDelta alone, while Unity adds the parent's
            // size times the anchor spread, so this matches Unity only where anchorMin equals
            // anchorMax.
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            var r = (RectTransform)other;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
            sizeDelta = r.sizeDelta;
            pivot = r.pivot;
        }
    }
}
