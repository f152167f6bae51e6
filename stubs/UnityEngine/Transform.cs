// Stand-in for Unity's Transform and RectTransform: the position is plainly the parent's position plus the local position.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and a child list; unlike Unity, a parent's rotation and scale never move
    /// or turn a child here.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// This stub only matches a direct child's exact name, while Unity's Find also accepts
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string name) { return children.Find(c => c.name == name); }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers) { rotation = Quaternion.Normalize(rotation * Quaternion.Euler(eulers)); }

        public void Rotate(Vector3 axis, float angle) { rotation = Quaternion.Normalize(rotation * Quaternion.AngleAxis(angle, axis)); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = Quaternion.Normalize(turn * rotation);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
