// Stand-in of the Unity engine (not Unity itself): Transform and RectTransform. Setting the parent
// keeps the world position, rotation and scale, as Unity's SetParent does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = new Vector3(1, 1, 1);
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// Multiplies the local scales component by component and ignores the rotations between
        /// levels; Unity composes full matrices, so a rotated child under a non-uniformly scaled
        /// parent comes out differently.
        /// </summary>
        internal Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

        internal Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position), scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public void SetParent(Transform parent)
        {
            bool wasActive = Scene.IsActive(go);
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            Attach(parent);
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
            _localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            Scene.ActivityChanged(go, wasActive);
        }

        /// <summary>Links the hierarchy without touching the local values.</summary>
        internal void Attach(Transform parent)
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Matches direct children by exact name only; Unity's Find also follows paths such as
        /// "a/b".
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

        /// <summary>
        /// Iterates a copy, so every child is still visited if children are moved during the loop;
        /// Unity's enumerator reads GetChild live by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>Unity replaces an object's Transform when a RectTransform is added.</summary>
        internal RectTransform ToRect()
        {
            var rect = new RectTransform { go = go, _localPosition = _localPosition, _localRotation = _localRotation, _localScale = _localScale };
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = rect;
            rect._parent = _parent;
            foreach (var child in children) child._parent = rect;
            rect.children.AddRange(children);
            return rect;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
