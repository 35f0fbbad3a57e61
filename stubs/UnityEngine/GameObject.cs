// Stand-in for UnityEngine.GameObject (Unity is not here; plain C#, no rendering): a named holder
// of components with a Transform, an active flag and Find by name or path. Activation sends
// Awake / OnEnable / OnDisable through the stand-in Engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        private string m_GoName;
        internal bool m_ActiveSelf = true;
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>A new active root object with a Transform.</summary>
        public GameObject(string name)
        {
            m_GoName = name;
            AttachTransform(new Transform());
            Engine.RegisterObject(this);
        }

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
        public GameObject gameObject { get { return this; } }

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
        /// Adds a new component (RequireComponent types first). On an object active in the hierarchy it
        /// gets Awake, then OnEnable if enabled, at once.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + (componentType == null ? "null" : componentType.FullName) + " is not a component type that can be added.");
                return null;
            }
            if (m_Destroyed)
            {
                Debug.LogError("AddComponent on a destroyed GameObject.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }

            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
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

        // The object's Transform becomes a RectTransform (same place in the hierarchy, same values).
        private void ReplaceTransform(Transform replacement)
        {
            Transform old = m_Transform;
            replacement.m_GameObject = this;
            replacement.m_Awoken = true;
            replacement.CopyTransformState(old);
            replacement.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int index = IndexOfRef(old.m_Parent.m_Children, old);
                old.m_Parent.m_Children[index] = replacement;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = replacement;
                replacement.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            m_Components[IndexOfRef(m_Components, old)] = replacement;
            m_Transform = replacement;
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

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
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

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        /// <summary>Depth first, this object first; only objects active in the hierarchy.</summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, true, found);
            return found.Count > 0 ? found[0] : default(T);
        }

        /// <summary>Depth first, this object first; only objects active in the hierarchy.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, false, found);
            return found.ToArray();
        }

        /// <summary>This object first, then its parents; only objects active in the hierarchy.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        private static bool CollectInChildren<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            return Collect(go, includeInactive, firstOnly, found);
        }

        private static bool Collect<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> found)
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
                if (includeInactive || child.m_GameObject.m_ActiveSelf)
                {
                    if (Collect(child.m_GameObject, includeInactive, firstOnly, found))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region SendMessage

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value, options, true);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options, false);
        }

        /// <summary>
        /// Calls the method of that name (any visibility, most derived declaration) on every
        /// MonoBehaviour of this object. The value is passed only to a method whose single parameter
        /// accepts it as is (no conversion, as in Unity).
        /// </summary>
        private void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo method = Messages.FindByName(c.GetType(), methodName);
                if (method == null)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] args;
                if (parameters.Length == 0)
                {
                    args = null;
                }
                else if (parameters.Length == 1 && hasValue && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    args = new[] { value };
                }
                else
                {
                    Debug.LogError("Failed to call function " + methodName + " of class " + c.GetType().Name + ": the argument does not fit its parameters.");
                    received = true;
                    continue;
                }
                received = true;
                Messages.Call(c, method, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        #endregion

        /// <summary>
        /// A name finds the first active object with that name anywhere (creation order). A path with
        /// '/' ("Canvas/Menu/Button") walks down by child names from a root object (from any object
        /// if no root matches; a leading '/' means roots only). Only active objects are found.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.s_Objects)
                {
                    if (!go.m_Destroyed && go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
                return null;
            }

            bool rootOnly = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.s_Objects)
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                {
                    Transform found = WalkPath(go.m_Transform, parts, 0);
                    if (found != null)
                    {
                        return found.m_GameObject;
                    }
                }
            }
            if (!rootOnly)
            {
                foreach (GameObject go in Engine.s_Objects)
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent != null)
                    {
                        Transform found = WalkPath(go.m_Transform, parts, 0);
                        if (found != null)
                        {
                            return found.m_GameObject;
                        }
                    }
                }
            }
            return null;
        }

        private static Transform WalkPath(Transform t, string[] parts, int index)
        {
            if (t.m_GameObject.name != parts[index] || !t.m_GameObject.activeInHierarchy)
            {
                return null;
            }
            if (index == parts.Length - 1)
            {
                return t;
            }
            foreach (Transform child in t.m_Children)
            {
                Transform found = WalkPath(child, parts, index + 1);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
