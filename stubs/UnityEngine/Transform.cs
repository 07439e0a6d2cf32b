// Stand-in for the Unity engine: Transform and RectTransform.
//
// A transform keeps its local position, rotation and scale; world values go through the parents:
// world point = parent.TransformPoint(localPosition), TransformPoint(p) = localRotation * (localScale ⊙ p) +
// localPosition, then on through the parent's parent. Setting `parent` or calling SetParent(p) keeps the world
// position, rotation and scale, as Unity's default does. A RectTransform has a sizeDelta around its pivot; its
// anchors are always the middle of the parent, so anchoredPosition is the local position's x and y.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;
        internal Transform parentRef = null;
        internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = Quaternion.Normalized(value); }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
        public Vector3 localEulerAngles { get => localRotationValue.eulerAngles; set => localRotationValue = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => (object)parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue);
            set => localPositionValue = (object)parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => (object)parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue;
            set
            {
                Quaternion q = Quaternion.Normalized(value);
                localRotationValue = (object)parentRef == null ? q : Quaternion.Normalized(Quaternion.Inverse(parentRef.rotation) * q);
            }
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => (object)parentRef == null ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue);

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localRotationValue * Vector3.Scale(localScaleValue, point) + localPositionValue;
            return (object)parentRef == null ? p : parentRef.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = (object)parentRef == null ? point : parentRef.InverseTransformPoint(point);
            return DivideScale(Quaternion.Inverse(localRotationValue) * (p - localPositionValue), localScaleValue);
        }

        static Vector3 DivideScale(Vector3 v, Vector3 s) =>
            new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);

        public Transform parent { get => parentRef; set => SetParent(value, true); }

        public Transform root
        {
            get { Transform t = this; while ((object)t.parentRef != null) t = t.parentRef; return t; }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == parentRef) return;
            for (Transform t = parent; (object)t != null; t = t.parentRef)
                if (t == this) { Debug.LogError("SetParent: " + name + " can't be its own ancestor."); return; }
            bool wasActive = gameObjectRef.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            parentRef?.children.Remove(this);
            parentRef = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleValue = (object)parent == null ? worldScale : DivideScale(worldScale, parent.lossyScale);
            }
            if (wasActive != gameObjectRef.activeInHierarchy) gameObjectRef.HierarchyActiveChanged();
        }

        public int childCount => children.Count;

        public void SetSiblingIndex(int index)
        {
            if ((object)parentRef == null) return;
            List<Transform> list = parentRef.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        // A child by name, or a path of names separated by '/'.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children) if (child.name == part) { next = child; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(direction, worldUp);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => localRotation = localRotationValue * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal override void ResetForCopy(GameObject owner)
        {
            base.ResetForCopy(owner);
            parentRef = null;
            children = new List<Transform>();
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPositionValue.x, localPositionValue.y);
            set => localPositionValue = new Vector3(value.x, value.y, localPositionValue.z);
        }
    }
}
