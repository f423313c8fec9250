// Stand-in for Unity's Transform and RectTransform: a plain hierarchy where the world position is
// the parent's world position plus localPosition. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } }

        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Keeps the world position and rotation unless worldPositionStays is false.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
        }

        public Vector3 position
        {
            // Parent rotation and scale do not affect the child's position here, unlike Unity,
            // which applies them to localPosition.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        /// <summary>Moves along the object's own axes, or the world's.</summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left,
            Right,
            Top,
            Bottom
        }

        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        /// <summary>Sets the size along the edge's axis and the inset from that edge.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            float sign = edge == Edge.Left || edge == Edge.Bottom ? 1 : -1;
            if (horizontal)
            {
                sizeDelta.x = size;
                anchoredPosition.x = sign * (inset + size / 2);
            }
            else
            {
                sizeDelta.y = size;
                anchoredPosition.y = sign * (inset + size / 2);
            }
        }
    }
}
