// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): hierarchy, local/world position, rotation and
// scale through TRS matrices; RectTransform's anchored position, size and corners (no layout engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        protected internal Transform() { }

        internal virtual void CopyLocal(Transform src)
        {
            localPos = src.localPos;
            localRot = src.localRot;
            localScl = src.localScl;
        }

        // ---- hierarchy ----
        public Transform parent { get => parentRaw; set => SetParent(value, true); }
        internal Transform root
        {
            get
            {
                var t = this;
                while (t.parentRaw != null)
                    t = t.parentRaw;
                return t;
            }
        }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
        /// Unity throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRaw)
                return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                localScl = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy)
                Simulation.ActiveChanged(gameObject, !was);
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        internal void SetParentRaw(Transform p)
        {
            parentRaw?.children.Remove(this);
            parentRaw = p;
            p?.children.Add(this);
        }

        // ---- local and world values ----
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 position
        {
            get => parentRaw == null ? localPos : parentRaw.TransformPoint(localPos);
            set => localPos = parentRaw == null ? value : parentRaw.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRaw == null ? localRot : parentRaw.rotation * localRot;
            set => localRot = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        /// <summary>
        /// lossyScale is private here and serves only the world-position and reparenting maths,
        /// while Unity's Transform exposes it publicly.
        /// </summary>
        Vector3 lossyScale => parentRaw == null ? localScl : Vector3.Scale(parentRaw.lossyScale, localScl);

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentRaw == null ? m : parentRaw.localToWorldMatrix * m;
            }
        }

        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 TransformPoint(Vector3 p)
        {
            return localToWorldMatrix.MultiplyPoint3x4(p);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            return worldToLocalMatrix.MultiplyPoint3x4(p);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            if (src is RectTransform r)
                sizeDelta = r.sizeDelta;
        }

        // Plain: anchors and pivot at the centre, so the anchored position is the local position's xy and the
        // size is sizeDelta.
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        /// <summary>
        /// An array shorter than four throws IndexOutOfRangeException here, unlike Unity, which
        /// logs an error and leaves the array untouched.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector2 h = sizeDelta / 2;
            var m = localToWorldMatrix;
            corners[0] = m.MultiplyPoint3x4(new Vector3(-h.x, -h.y, 0));
            corners[1] = m.MultiplyPoint3x4(new Vector3(-h.x, h.y, 0));
            corners[2] = m.MultiplyPoint3x4(new Vector3(h.x, h.y, 0));
            corners[3] = m.MultiplyPoint3x4(new Vector3(h.x, -h.y, 0));
        }
    }
}
