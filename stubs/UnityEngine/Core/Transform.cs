// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): hierarchy, local/world position, rotation and
// scale through TRS matrices, sibling order; RectTransform's anchored position, size and corners (no layout engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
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
        public Transform root { get { var t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRaw) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy) Simulation.ActiveChanged(gameObject, !was);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        internal void SetParentRaw(Transform p)
        {
            parentRaw?.children.Remove(this);
            parentRaw = p;
            p?.children.Add(this);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex() => parentRaw == null ? 0 : parentRaw.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentRaw == null) return;
            var list = parentRaw.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // ---- local and world values ----
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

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
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentRaw == null ? localScl : Vector3.Scale(parentRaw.lossyScale, localScl);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentRaw == null ? m : parentRaw.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
        public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 TransformVector(Vector3 v) => localToWorldMatrix.MultiplyVector(v);

        public void Translate(Vector3 t, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(t) : t;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        internal override void CopyLocal(Transform src)
        {
            base.CopyLocal(src);
            if (src is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; }
        }

        // Plain: anchored position is the local position's xy (anchors taken at the parent's pivot).
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        // Stretched anchors take their share of the parent's rect, as in Unity.
        Vector2 Size
        {
            get
            {
                var s = sizeDelta;
                if (parentRaw is RectTransform p && anchorMin != anchorMax)
                {
                    var ps = p.Size;
                    s += new Vector2(ps.x * (anchorMax.x - anchorMin.x), ps.y * (anchorMax.y - anchorMin.y));
                }
                return s;
            }
        }
        public Rect rect { get { var s = Size; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); } }

        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0);
            corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0);
            corners[3] = new Vector3(r.xMax, r.yMin, 0);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            var m = localToWorldMatrix;
            for (int i = 0; i < 4; i++) corners[i] = m.MultiplyPoint3x4(corners[i]);
        }
        public void ForceUpdateRectTransforms() { }
    }
}
