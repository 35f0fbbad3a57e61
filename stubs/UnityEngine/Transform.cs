// Stand-in for UnityEngine.Transform and RectTransform (Unity is not here; plain C#, no rendering
// or layout). The hierarchy (parent, ordered children), local position / scale / euler angles, and
// TransformPoint from position and scale only: rotation is kept as angles and applied nowhere.
// RectTransform adds anchoredPosition (the local x/y), sizeDelta and rect (centred).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition;
        private Vector3 m_LocalScale = Vector3.one;
        private Vector3 m_LocalEulerAngles;

        internal Transform()
        {
        }

        #region Hierarchy

        public Transform parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Moves this transform to the end of the new parent's children (null: a root), keeping its
        /// local values (worldPositionStays true is not supported here). Becoming active or inactive
        /// in the hierarchy sends the activation messages.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (worldPositionStays)
            {
                throw new NotSupportedException("SetParent: the stand-in only keeps the local values (worldPositionStays false).");
            }
            if (IsNullOrDestroyed(parent))
            {
                parent = null;
            }
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: a transform cannot become a child of itself or of its own children.");
                    return;
                }
            }

            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            SetParentRaw(parent);
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Engine.Activate(go);
            }
            else if (was && !now)
            {
                Engine.Deactivate(go);
            }
        }

        // Relinks without messages or value changes.
        internal void SetParentRaw(Transform parent)
        {
            if (m_Parent != null)
            {
                RemoveRef(m_Parent.m_Children, this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
        }

        /// <summary>A direct child by name, or a path of names ("a/b"); inactive children count too.</summary>
        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            RemoveRef(siblings, this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        /// <summary>The children at the time of the call (so destroying or moving them inside a foreach is safe).</summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        #endregion

        #region Position, scale, angles

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>World angles: the sum of the local angles up the hierarchy (no rotation math).</summary>
        public Vector3 eulerAngles
        {
            get { return m_Parent == null ? m_LocalEulerAngles : m_Parent.eulerAngles + m_LocalEulerAngles; }
            set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        /// <summary>Local point to world space through the local scales and positions up the hierarchy.</summary>
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 inParent = m_LocalPosition + Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        // Instantiate copies the local values (not the hierarchy).
        internal virtual void CopyTransformState(Transform other)
        {
            m_LocalPosition = other.m_LocalPosition;
            m_LocalScale = other.m_LocalScale;
            m_LocalEulerAngles = other.m_LocalEulerAngles;
        }

        #endregion
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 m_SizeDelta;

        internal RectTransform()
        {
        }

        /// <summary>The local x and y (anchors and pivot are taken as centred).</summary>
        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The size; a change sends OnRectTransformDimensionsChange to the object's active components.</summary>
        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set
            {
                if (m_SizeDelta.Equals(value))
                {
                    return;
                }
                m_SizeDelta = value;
                Engine.SendDimensionsChange(m_GameObject);
            }
        }

        /// <summary>The size placed around the centre: Rect(-size / 2, size).</summary>
        public Rect rect
        {
            get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); }
        }

        internal override void CopyTransformState(Transform other)
        {
            base.CopyTransformState(other);
            RectTransform rt = other as RectTransform;
            if (rt != null)
            {
                m_SizeDelta = rt.m_SizeDelta;
            }
        }
    }
}
