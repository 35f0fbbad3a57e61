// Stand-in for UnityEngine's built-in components the game uses: PolygonCollider2D (OverlapPoint by
// point-in-polygon in world space, no physics), Animator (keeps its bool parameters and counts fired triggers;
// no animation), Canvas (sorting values only, nothing drawn) and Camera (Camera.main
// only). Unity is not here; plain C#.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class PolygonCollider2D : Behaviour
    {
        private Vector2[] m_Points = new Vector2[0];

        /// <summary>The corners in local space.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        /// <summary>
        /// Whether the world-space point lies inside (even-odd rule), the corners put through
        /// transform.TransformPoint into world space.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            bool inside = false;
            Transform t = transform;
            int n = m_Points.Length;
            if (n < 3)
            {
                return false;
            }
            Vector2[] world = new Vector2[n];
            for (int i = 0; i < n; i++)
            {
                world[i] = t == null ? m_Points[i] : (Vector2)t.TransformPoint(m_Points[i]);
            }
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                Vector2 a = world[i];
                Vector2 b = world[j];
                if ((a.y > point.y) != (b.y > point.y)
                    && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public sealed class Animator : Behaviour
    {
        // The bool parameters that are true; cleared when the Animator is disabled (or its object
        // deactivated), as in Unity.
        private readonly HashSet<int> m_TrueBools = new HashSet<int>();

        /// <summary>A stable id for the name (FNV-1a of its UTF-16 code units).</summary>
        public static int StringToHash(string name)
        {
            if (name == null)
            {
                name = "";
            }
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        // How often each trigger fired; nothing is animated, so this is all a trigger does.
        private readonly Dictionary<int, int> m_FiredTriggers = new Dictionary<int, int>();

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public void SetTrigger(int id)
        {
            int count;
            m_FiredTriggers.TryGetValue(id, out count);
            m_FiredTriggers[id] = count + 1;
        }

        /// <summary>Stand-in API: how many times the trigger has fired.</summary>
        public int TriggerCount(string name)
        {
            int count;
            m_FiredTriggers.TryGetValue(StringToHash(name), out count);
            return count;
        }

        public void SetBool(int id, bool value)
        {
            if (value)
            {
                m_TrueBools.Add(id);
            }
            else
            {
                m_TrueBools.Remove(id);
            }
        }

        public bool GetBool(int id) { return m_TrueBools.Contains(id); }

        private void OnDisable()
        {
            m_TrueBools.Clear();
        }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled Camera on an active object (creation order), or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Behaviour b in Engine.s_Behaviours)
                {
                    Camera camera = b as Camera;
                    if (camera != null && camera.m_IsLive && !camera.m_Destroyed)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }
}
