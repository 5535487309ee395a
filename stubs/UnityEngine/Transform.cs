// Stands in for the Unity engine: the Transform hierarchy and RectTransform (no layout is computed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Vector3 _localScale = Vector3.one;
        internal Quaternion _rotation = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value, true); }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }

        public Vector3 position
        {
            // World position here is the parent's world position plus the local offset, ignoring
            // the parent's rotation and scale; Unity applies the parent's full transform.
            get => _parent == null ? _localPosition : _parent.position + _localPosition;
            set => _localPosition = _parent == null ? value : value - _parent.position;
        }

        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Quaternion rotation { get => _rotation; set => _rotation = value; }

        public Vector3 localEulerAngles { set => _rotation = Quaternion.Euler(value); }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            for (Transform t = p; t != null; t = t._parent)
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make a transform a child of itself.");
                    return;
                }
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            int index = GetSiblingIndex();
            if (_parent != null) _parent._children.RemoveRef(this);
            else Player.roots.RemoveRef(go);
            _parent = p;
            if (p != null) p._children.Add(this);
            else if (!go._isAsset) Player.roots.Add(go);
            // Only the world position is kept when re-parenting; Unity's worldPositionStays also
            // keeps world rotation and scale.
            if (worldPositionStays) position = world;
            bool now = go.activeInHierarchy;
            if (!was && now) Player.Activate(go);
            else if (was && !now) Player.Deactivate(go);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform c in t._children)
                    if (c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        List<Transform> Siblings()
        {
            if (_parent != null) return _parent._children;
            var list = new List<Transform>();
            foreach (GameObject g in Player.roots) list.Add(g.transform);
            return list;
        }

        public int GetSiblingIndex() => Siblings().FindIndex(x => ReferenceEquals(x, this));

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                Player.roots.RemoveRef(gameObject);
                Player.roots.Insert(System.Math.Clamp(index, 0, Player.roots.Count), gameObject);
                return;
            }
            _parent._children.RemoveRef(this);
            _parent._children.Insert(System.Math.Clamp(index, 0, _parent._children.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        // As Unity's: walks the live child list by index.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < _children.Count; i++) yield return _children[i];
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 _sizeDelta;
        Vector2 _pivot = new Vector2(0.5f, 0.5f);
        Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 _anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(_localPosition.x, _localPosition.y);
            set => _localPosition = new Vector3(value.x, value.y, _localPosition.z);
        }

        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
        public Vector2 pivot { get => _pivot; set => _pivot = value; }
        public Vector2 anchorMin { get => _anchorMin; set => _anchorMin = value; }
        public Vector2 anchorMax { get => _anchorMax; set => _anchorMax = value; }

        /// <summary>
        /// The rect is sized by sizeDelta alone and placed by the pivot, as if both anchors met at
        /// one point; Unity also stretches it by the parent's size between the anchors. For
        /// sizeDelta (200, 100) and pivot (0.5, 0.5) it is x -100, y -50, width 200, height 100.
        /// </summary>
        public Rect rect => new Rect(-_pivot.x * _sizeDelta.x, -_pivot.y * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y);

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(_sizeDelta, _pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                _sizeDelta = _sizeDelta - offset;
                anchoredPosition = anchoredPosition + Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                _sizeDelta = _sizeDelta + offset;
                anchoredPosition = anchoredPosition + Vector2.Scale(offset, _pivot);
            }
        }
    }

    public sealed class RectTransformUtility
    {
        /// <summary>
        /// The rectangle and camera are ignored: the screen point comes back as the world point
        /// with z 0, and the call always succeeds. Unity casts a ray onto the rectangle's plane,
        /// and that call can fail.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0);
            return true;
        }
    }
}
