// Stand-in for UnityEngine.Object, the base of every engine object (Unity is not here; plain C#, no
// rendering). Keeps Unity's rule that a destroyed object compares equal to null (==, != and the
// implicit bool), and the static Destroy / Instantiate / FindObjectOfType entry points.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        /// <summary>The object's name; for a component this is its GameObject's name.</summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name ?? ""; }
        internal virtual void SetName(string value) { m_Name = value; }

        // Internal lists use these: List.Remove / IndexOf would take two destroyed objects as equal.
        internal static int IndexOfRef<T>(List<T> list, T item) where T : Object
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    return i;
                }
            }
            return -1;
        }

        internal static bool RemoveRef<T>(List<T> list, T item) where T : Object
        {
            int index = IndexOfRef(list, item);
            if (index < 0)
            {
                return false;
            }
            list.RemoveAt(index);
            return true;
        }

        internal static bool IsNullOrDestroyed(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNullOrDestroyed(x);
            bool yNull = IsNullOrDestroyed(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNullOrDestroyed(exists); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #region Destroy

        /// <summary>Destroys the object at the end of the current frame (OnDisable, then OnDestroy).</summary>
        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj);
        }

        /// <summary>There is only one scene, so this has nothing to do.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        #endregion

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position);
        }

        #endregion

        #region Find

        /// <summary>The first live object of the type on an active GameObject (creation order), or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && c is T)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
