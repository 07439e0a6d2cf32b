// Stand-in for the Unity engine: Transform and RectTransform.
//
// A transform keeps its local position, rotation and scale; world values go through the parents:
// world point = parent.TransformPoint(localPosition), TransformPoint(p) = localRotation * (localScale ⊙ p) +
// localPosition, then on through the parent's parent. SetParent(p) keeps the world position, rotation and scale, as
// Unity's default does. A RectTransform has a sizeDelta around its middle.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;
        internal Transform parentRef = null;
        internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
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

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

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

        public Transform parent => parentRef;

        public Transform root
        {
            get { Transform t = this; while ((object)t.parentRef != null) t = t.parentRef; return t; }
        }

        public void SetParent(Transform parent)
        {
            if ((object)parent == parentRef) return;
            bool wasActive = gameObjectRef.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            parentRef?.children.Remove(this);
            parentRef = parent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
            localScaleValue = (object)parent == null ? worldScale : DivideScale(worldScale, parent.lossyScale);
            if (wasActive != gameObjectRef.activeInHierarchy) gameObjectRef.HierarchyActiveChanged();
        }

        public int childCount => children.Count;

        public void SetSiblingIndex(int index)
        {
            // On an object without a parent this does nothing, while Unity reorders root objects
            // in the scene.
            if ((object)parentRef == null) return;
            List<Transform> list = parentRef.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(direction, worldUp);
        }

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
        /// <summary>
        /// Always centred on the object: there is no pivot or anchors here, while Unity's rect
        /// follows the pivot and anchors.
        /// </summary>
        public Rect rect => new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
