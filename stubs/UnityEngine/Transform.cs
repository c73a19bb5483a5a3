// Stand-in for the Unity engine: Transform (hierarchy and pose maths) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform m_parent;
        [NonSerialized] internal readonly List<Transform> Children = new List<Transform>();
        [NonSerialized] private Vector3 m_localPosition;
        [NonSerialized] private Quaternion m_localRotation = Quaternion.identity;
        [NonSerialized] private Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return Children.Count; } }
        public Transform GetChild(int index) { return Children[index]; }
        public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }
        public int GetSiblingIndex() { return m_parent != null ? m_parent.Children.IndexOf(this) : 0; }
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            var list = m_parent.Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.m_parent) if (t == parent) return true;
            return false;
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent) return;
            if (parent != null && parent.IsChildOf(this)) { Debug.LogError("Cannot set the parent to a child of itself."); return; }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.Children.Remove(this);
            m_parent = parent;
            parent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent != null ? parent.lossyScale : Vector3.one;
                m_localScale = new Vector3(D(scale.x, ps.x), D(scale.y, ps.y), D(scale.z, ps.z));
            }
            gameObject.ActivateTree(wasActive);
        }
        private static float D(float a, float b) { return b == 0f ? a : a / b; }

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        internal void CopyPose(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
            if (this is RectTransform rt) { if (src is RectTransform srt) rt.CopyRect(srt); else localPosition = src.localPosition; }
        }
        internal virtual Vector3 GetLocalPosition() { return m_localPosition; }
        internal virtual void SetLocalPosition(Vector3 v) { m_localPosition = v; }

        internal void TakeOver(Transform old)
        {
            m_parent = old.m_parent;
            if (m_parent != null) m_parent.Children[m_parent.Children.IndexOf(old)] = this;
            CopyPose(old);
            Children.AddRange(old.Children);
            foreach (var c in Children) c.m_parent = this;
        }

        public Vector3 localPosition { get { return GetLocalPosition(); } set { SetLocalPosition(value); } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return m_parent != null ? m_parent.TransformPoint(localPosition) : localPosition; }
            set { localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
            set { localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(localPosition, m_localRotation, m_localScale);
                return m_parent != null ? m_parent.localToWorldMatrix * local : local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 t) { Translate(t, Space.Self); }
        public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Right = 1, Top, Bottom }
        public enum Axis { Horizontal }

        [NonSerialized] private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f);
        [NonSerialized] private Vector2 m_pivot = new Vector2(0.5f, 0.5f), m_sizeDelta = new Vector2(100f, 100f), m_anchoredPosition;

        internal void CopyRect(RectTransform s)
        {
            m_anchorMin = s.m_anchorMin; m_anchorMax = s.m_anchorMax; m_pivot = s.m_pivot; m_sizeDelta = s.m_sizeDelta; m_anchoredPosition = s.m_anchoredPosition;
        }

        private Rect ParentRect { get { return parent is RectTransform p ? p.rect : new Rect(); } }
        // The point the anchors give in the parent's space, interpolated by the pivot as Unity does.
        private Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                return pr.position + Vector2.Scale(pr.size, m_anchorMin + Vector2.Scale(m_anchorMax - m_anchorMin, m_pivot));
            }
        }
        internal override Vector3 GetLocalPosition() { var p = AnchorReference + m_anchoredPosition; return new Vector3(p.x, p.y, base.GetLocalPosition().z); }
        internal override void SetLocalPosition(Vector3 v) { m_anchoredPosition = (Vector2)v - AnchorReference; base.SetLocalPosition(new Vector3(0f, 0f, v.z)); }

        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 anchoredPosition { get { return m_anchoredPosition; } set { m_anchoredPosition = value; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        public Rect rect
        {
            get
            {
                var size = Vector2.Scale(ParentRect.size, m_anchorMax - m_anchorMin) + m_sizeDelta;
                return new Rect(-Vector2.Scale(m_pivot, size), size);
            }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
            set
            {
                var d = value - offsetMin;
                m_sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - m_pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
            set
            {
                var d = value - offsetMax;
                m_sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, m_pivot);
            }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var sd = m_sizeDelta;
            sd[i] = size - ParentRect.size[i] * (m_anchorMax[i] - m_anchorMin[i]);
            m_sizeDelta = sd;
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            var amin = m_anchorMin; amin[i] = anchor; m_anchorMin = amin;
            var amax = m_anchorMax; amax[i] = anchor; m_anchorMax = amax;
            var sd = m_sizeDelta; sd[i] = size; m_sizeDelta = sd;
            var ap = anchoredPosition;
            ap[i] = end ? -inset - size * (1f - m_pivot[i]) : inset + size * m_pivot[i];
            anchoredPosition = ap;
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            var m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) corners[i] = m.MultiplyPoint3x4(corners[i]);
        }
    }
}
