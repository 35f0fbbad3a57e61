// Stand-in for UnityEngine.GameObject (Unity is not here; plain C#, no rendering): a named holder
// of components with a Transform and an active flag. Activation sends Awake / OnEnable / OnDisable
// through the stand-in Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private string m_GoName;
        internal bool m_ActiveSelf = true;
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();

        /// <summary>
        /// A new active root object with these components added in order; with typeof(RectTransform)
        /// among them its transform is a RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            m_GoName = name;
            bool rect = false;
            if (components != null)
            {
                foreach (Type type in components)
                {
                    if (type != null && typeof(RectTransform).IsAssignableFrom(type))
                    {
                        rect = true;
                    }
                }
            }
            AttachTransform(rect ? new RectTransform() : new Transform());
            Engine.RegisterObject(this);
            if (components != null)
            {
                foreach (Type type in components)
                {
                    if (type != null && !typeof(Transform).IsAssignableFrom(type))
                    {
                        AddComponent(type);
                    }
                }
            }
        }

        // For Instantiate: an object with a transform of the given kind and no messages.
        internal GameObject(string name, bool activeSelf, bool rectTransform)
        {
            m_GoName = name;
            m_ActiveSelf = activeSelf;
            AttachTransform(rectTransform ? new RectTransform() : new Transform());
            Engine.RegisterObject(this);
        }

        private void AttachTransform(Transform t)
        {
            t.m_GameObject = this;
            t.m_Awoken = true;
            m_Transform = t;
            m_Components.Insert(0, t);
        }

        internal override string GetName() { return m_GoName ?? ""; }
        internal override void SetName(string value) { m_GoName = value; }

        public Transform transform { get { return m_Transform; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed)
                {
                    return false;
                }
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Activating sends Awake (if never run) then OnEnable to the components of every object that
        /// becomes active in the hierarchy; deactivating sends OnDisable and stops their coroutines
        /// and invokes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Engine.Activate(this);
            }
            else if (was && !now)
            {
                Engine.Deactivate(this);
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds a new component (not a Transform: every object has one). On an object active in the
        /// hierarchy it gets Awake, then OnEnable if enabled, at once.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: " + (componentType == null ? "null" : componentType.FullName) + " is not a component type that can be added.");
                return null;
            }
            if (m_Destroyed)
            {
                Debug.LogError("AddComponent on a destroyed GameObject.");
                return null;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            if (activeInHierarchy)
            {
                Engine.ActivateComponent(component);
            }
            return component;
        }

        // Adds without any message (Instantiate and AddComponent).
        internal void AttachComponent(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.RegisterComponent(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        /// <summary>Depth first, this object first; only objects active in the hierarchy.</summary>
        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(this, true, found);
            }
            return found.Count > 0 ? found[0] : default(T);
        }

        /// <summary>Depth first, this object first; only objects active in the hierarchy.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(this, false, found);
            }
            return found.ToArray();
        }

        private static bool Collect<T>(GameObject go, bool firstOnly, List<T> found)
        {
            foreach (Component c in go.m_Components)
            {
                if (!c.m_Destroyed && c is T)
                {
                    found.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_ActiveSelf && Collect(child.m_GameObject, firstOnly, found))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
