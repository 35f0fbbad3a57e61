// Stand-in for UnityEngine's built-in components the game uses: Collider2D / PolygonCollider2D
// (OverlapPoint by point-in-polygon in world space, no physics), Animator (keeps its parameters
// and the triggers fired, no animation), Canvas (sorting values only, nothing drawn) and Camera
// (Camera.main only). Unity is not here; plain C#.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>Whether the world-space point lies inside the collider.</summary>
        public virtual bool OverlapPoint(Vector2 point)
        {
            return false;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };

        /// <summary>The first path's corners in local space.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Paths[0].Clone(); }
            set { m_Paths[0] = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int pathCount
        {
            get { return m_Paths.Count; }
            set
            {
                while (m_Paths.Count < Math.Max(1, value))
                {
                    m_Paths.Add(new Vector2[0]);
                }
                while (m_Paths.Count > Math.Max(1, value))
                {
                    m_Paths.RemoveAt(m_Paths.Count - 1);
                }
            }
        }

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])m_Paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= m_Paths.Count)
            {
                pathCount = index + 1;
            }
            m_Paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }

        /// <summary>
        /// Even-odd point-in-polygon over all paths, their corners put through
        /// transform.TransformPoint into world space.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            bool inside = false;
            Transform t = transform;
            foreach (Vector2[] path in m_Paths)
            {
                int n = path.Length;
                if (n < 3)
                {
                    continue;
                }
                Vector2[] world = new Vector2[n];
                for (int i = 0; i < n; i++)
                {
                    world[i] = t == null ? path[i] : (Vector2)t.TransformPoint(path[i]);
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
            }
            return inside;
        }
    }

    public sealed class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_HashNames = new Dictionary<int, string>();

        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        private readonly HashSet<int> m_Triggers = new HashSet<int>();
        private readonly List<string> m_FiredTriggers = new List<string>();

        /// <summary>
        /// As in Unity, parameters are cleared when the Animator is disabled (or its object
        /// deactivated) unless this is set.
        /// </summary>
        public bool keepAnimatorStateOnDisable { get; set; }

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
                int id = (int)hash;
                lock (s_HashNames)
                {
                    s_HashNames[id] = name;
                }
                return id;
            }
        }

        private static string NameOf(int id)
        {
            string name;
            lock (s_HashNames)
            {
                return s_HashNames.TryGetValue(id, out name) ? name : "#" + id;
            }
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        /// <summary>Sets the trigger (until ResetTrigger) and records it as fired.</summary>
        public void SetTrigger(int id)
        {
            m_Triggers.Add(id);
            m_FiredTriggers.Add(NameOf(id));
        }

        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id); }

        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is bool && (bool)v; }

        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Parameters[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is float ? (float)v : 0f; }

        public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { object v; return m_Parameters.TryGetValue(id, out v) && v is int ? (int)v : 0; }

        /// <summary>Stand-in: how many times the trigger of that name was fired.</summary>
        public int TriggerCount(string name)
        {
            int count = 0;
            foreach (string fired in m_FiredTriggers)
            {
                if (fired == name)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>Stand-in: the names of the triggers fired, oldest first ("#id" for an id never made by StringToHash).</summary>
        public IReadOnlyList<string> FiredTriggers { get { return m_FiredTriggers; } }

        /// <summary>Stand-in: whether the trigger is set (fired and not reset).</summary>
        public bool IsTriggerSet(string name) { return m_Triggers.Contains(StringToHash(name)); }

        private void OnDisable()
        {
            if (!keepAnimatorStateOnDisable)
            {
                m_Parameters.Clear();
                m_Triggers.Clear();
            }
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
