// Stand-in for the Unity engine's Transform: parents, children, and the world position and
// rotation worked out through the parents. Plain C#, not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        protected Transform m_Parent;
        protected List<Transform> m_Children = new List<Transform>();

        public Transform parent
        {
            get { return m_Parent; }
            // Unity keeps the world pose when the parent is set, but this setter keeps
            // localPosition and localRotation, so the world pose follows the new parent.
            set
            {
                m_Parent?.m_Children.Remove(this);
                m_Parent = value;
                value?.m_Children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return m_Parent ? m_Parent.position + m_Parent.rotation * localPosition : localPosition; }
            set { localPosition = m_Parent ? Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent ? m_Parent.rotation * localRotation : localRotation; }
            set { localRotation = m_Parent ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
                localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found ? found.m_Children.Find(child => child.name == name) : null;
            }
            return found;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }
}
