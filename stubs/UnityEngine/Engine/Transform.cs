// Stand-in for Unity's Transform and RectTransform (not Unity): hierarchy, sibling order, Find, simple position (parent position + local), rotation, rect layout values.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World position here is the parent's world position plus localPosition, ignoring the parent's
    /// rotation and scale, whereas Unity applies the parent's full transform; for example a child
    /// at local (1,0,0) under a parent rotated 90 degrees about Y sits at the parent position plus
    /// (1,0,0) here, not (0,0,-1).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero, localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        internal Transform() { }

        internal void CopyLocal(Transform s)
        {
            localPos = s.localPos; localRot = s.localRot; localScl = s.localScl;
            if (this is RectTransform d && s is RectTransform r) { d.anchorMin = r.anchorMin; d.anchorMax = r.anchorMax; d.pivot = r.pivot; d.sizeDelta = r.sizeDelta; }
        }

        internal void AttachTo(Transform p, int index)
        {
            parentField = p;
            if (index < 0 || index > p.children.Count) p.children.Add(this); else p.children.Insert(index, this);
        }

        // ---------- hierarchy ----------
        public Transform parent { get => parentField; set => SetParent(value, true); }
        public int childCount => children.Count;
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.destroyed) p = null;
            if (p == parentField) return;
            for (var t = p; t != null; t = t.parentField)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself or of its descendant."); return; }
            Vector3 wp = position; Quaternion wr = rotation;
            var scene = go.Root.sceneData;
            if (parentField != null) parentField.children.Remove(this);
            else { go.sceneData?.roots.Remove(go); go.sceneData = null; }
            parentField = null;
            if (p == null) go.MoveRootToScene(scene ?? Player.SceneForNewRoot());
            else AttachTo(p, -1);
            // Only world position and rotation are restored here; Unity also adjusts localScale so
            // that the lossy scale stays the same.
            if (worldPositionStays) { position = wp; rotation = wr; }
            Player.Refresh(go);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in cur.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }


        List<GameObject> RootList => go.sceneData?.roots;
        public void SetSiblingIndex(int index)
        {
            if (parentField != null) Move(parentField.children, this, index);
            else if (RootList != null) Move(RootList, go, index);
        }
        static void Move<T>(List<T> l, T item, int index)
        {
            l.Remove(item);
            if (index < 0) index = 0;
            if (index > l.Count) index = l.Count;
            l.Insert(index, item);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

        // ---------- placement ----------
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 position
        {
            get => parentField == null ? localPos : parentField.position + localPos;
            set => localPos = parentField == null ? value : value - parentField.position;
        }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 lossyScale => parentField == null ? localScl : Vector3.Scale(parentField.lossyScale, localScl);
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Quaternion rotation
        {
            get => parentField == null ? localRot : parentField.rotation * localRot;
            set => localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// anchoredPosition maps straight onto localPosition's x and y here; in Unity it is
        /// measured from the anchor reference point, so the two differ once anchors and pivot do
        /// not line up.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(localPos.x, localPos.y); set => localPos = new Vector3(value.x, value.y, localPos.z); }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                var d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                var d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        /// <summary>Size = parent rect size times the anchor spread, plus sizeDelta; origin at the pivot.</summary>
        public Rect rect
        {
            get
            {
                var size = sizeDelta;
                if (parentField is RectTransform p)
                {
                    var ps = p.rect.size;
                    size += Vector2.Scale(ps, anchorMax - anchorMin);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

    }
}
