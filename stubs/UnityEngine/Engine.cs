// Stand-in for the Unity player loop (Unity is not here; plain C#, no rendering). Not Unity's API:
// Engine is how the start program and the tests drive frames. It also holds the engine's internal
// book-keeping: live objects, activation (Awake / OnEnable / OnDisable), Start, end-of-frame
// Destroy, and the messages found by name with reflection (Messages, cached per type).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Live GameObjects and Behaviours in creation order (destroyed ones are dropped after each frame).
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static bool s_InStep;
        private static bool s_NeedsCompact;

        #region Frame loop (public)

        /// <summary>
        /// One frame: advance Time, Start (once) for enabled components on active objects, Update,
        /// coroutines (null, WaitForSeconds by game time), due InvokeRepeating calls,
        /// LateUpdate, OnGUI, WaitForEndOfFrame coroutines, then end-of-frame Destroys. An exception
        /// in one component is logged (Debug.LogException) and the frame goes on.
        /// </summary>
        public static void Step(float deltaTime)
        {
            if (deltaTime < 0f)
            {
                throw new ArgumentOutOfRangeException("deltaTime", "deltaTime must not be negative");
            }
            if (s_InStep)
            {
                throw new InvalidOperationException("Engine.Step was called from inside a frame.");
            }
            s_InStep = true;
            try
            {
                Time.Advance(deltaTime);
                RunStarts();
                // Unlike Unity's player loop, this frame has no FixedUpdate or physics phase: Msg
                // has no entry for it, so a FixedUpdate method is never called.
                Broadcast(Msg.Update);
                Coroutines.ResumeFrame();
                Invokes.RunDue();
                Broadcast(Msg.LateUpdate);
                // OnGUI is called once per frame here, with no rendering before it; Unity renders
                // the scene first and then calls OnGUI at least twice a frame, once for each GUI
                // event such as layout and repaint.
                Broadcast(Msg.OnGUI);
                Coroutines.ResumeEndOfFrame();
                ProcessDestroys();
            }
            finally
            {
                s_InStep = false;
            }
        }

        /// <summary>Steps frames of deltaTime (the last one shorter if needed) for that much game time.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            if (deltaTime <= 0f)
            {
                throw new ArgumentOutOfRangeException("deltaTime", "deltaTime must be positive");
            }
            double remaining = seconds;
            while (remaining > 1E-06)
            {
                float step = remaining >= deltaTime - 1E-06 ? deltaTime : (float)remaining;
                Step(step);
                remaining -= step;
            }
        }

        /// <summary>
        /// Starts afresh: destroys every object now (OnDisable / OnDestroy), Time back to 0, no
        /// pending coroutines, invokes or destroys, no touches.
        /// </summary>
        public static void Reset()
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("Engine.Reset was called from inside a frame.");
            }
            for (int pass = 0; pass < 10 && s_Objects.Count > 0; pass++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    {
                        DestroyNow(go);
                    }
                }
                foreach (GameObject go in s_Objects.ToArray())
                {
                    DestroyNow(go);
                }
                s_NeedsCompact = true;
                CompactRegistries();
            }
            foreach (Object pending in s_PendingDestroy)
            {
                pending.m_DestroyPending = false;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_PendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Time.Reset();
            Input.SetTouches();
        }

        /// <summary>OnApplicationQuit() on every enabled component of an active object; then PlayerPrefs are saved if changed (as Unity does on quit).</summary>
        public static void SendApplicationQuit()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                Messages.Send(b, Msg.OnApplicationQuit);
            }
            PlayerPrefs.SaveIfChanged();
        }

        /// <summary>OnApplicationPause(paused) on every enabled component of an active object, as when the app goes to the background (true) and comes back (false).</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                Messages.Send(b, "OnApplicationPause", paused);
            }
        }

        /// <summary>The enabled components of active objects, each checked when reached: a message may destroy the next.</summary>
        private static IEnumerable<Behaviour> LiveBehaviours()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_IsLive && !b.m_Destroyed)
                {
                    yield return b;
                }
            }
        }

        #endregion

        #region Phases

        private static void RunStarts()
        {
            // Objects made during a Start get theirs in the next pass of the same phase.
            for (int pass = 0; pass < 100 && s_PendingStart.Count > 0; pass++)
            {
                Behaviour[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    b.m_PendingStart = false;
                    if (b.m_Started || b.m_Destroyed || !b.m_IsLive)
                    {
                        continue;
                    }
                    b.m_Started = true;
                    MethodInfo start = Messages.Get(b.GetType(), Msg.Start);
                    if (start == null)
                    {
                        continue;
                    }
                    object result = Messages.Call(b, start);
                    System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (routine != null && mb != null)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        private static void Broadcast(Msg message)
        {
            Behaviour[] all = s_Behaviours.ToArray();
            foreach (Behaviour b in all)
            {
                if (b.m_IsLive && b.m_Started && !b.m_Destroyed)
                {
                    MethodInfo method = Messages.Get(b.GetType(), message);
                    if (method != null)
                    {
                        Messages.Call(b, method);
                    }
                }
            }
        }

        private static void ProcessDestroys()
        {
            // OnDisable / OnDestroy may destroy more objects: they go in the same frame.
            for (int pass = 0; pass < 100 && s_PendingDestroy.Count > 0; pass++)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    obj.m_DestroyPending = false;
                    DestroyNow(obj);
                }
            }
            CompactRegistries();
        }

        #endregion

        #region Registry and activation (internal)

        internal static void RegisterObject(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                s_Behaviours.Add(b);
            }
        }

        // This object and its descendants whose own active flag is set, parents first.
        private static void CollectActiveSelf(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    CollectActiveSelf(child.m_GameObject, list);
                }
            }
        }

        private static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectAll(child.m_GameObject, list);
            }
        }

        // root has just become active in the hierarchy.
        internal static void Activate(GameObject root)
        {
            List<GameObject> objects = new List<GameObject>();
            CollectActiveSelf(root, objects);
            foreach (GameObject go in objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    ActivateComponent(c);
                }
            }
        }

        // root has just become inactive in the hierarchy.
        internal static void Deactivate(GameObject root)
        {
            List<GameObject> objects = new List<GameObject>();
            CollectActiveSelf(root, objects);
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.m_IsLive)
                    {
                        DisableBehaviour(b);
                    }
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Coroutines.StopAll(mb);
                        Invokes.Cancel(mb, null);
                    }
                }
            }
        }

        // Awake if never run, then OnEnable if enabled; the component then waits for Start.
        internal static void ActivateComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            GameObject go = c.m_GameObject;
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.Send(c, Msg.Awake);
                if (c.m_Destroyed || !go.activeInHierarchy)
                {
                    return;
                }
            }
            Behaviour b = c as Behaviour;
            if (b == null || !b.m_Enabled || b.m_IsLive)
            {
                return;
            }
            b.m_IsLive = true;
            Messages.Send(b, Msg.OnEnable);
            if (b.m_IsLive && !b.m_Started && !b.m_PendingStart)
            {
                b.m_PendingStart = true;
                s_PendingStart.Add(b);
            }
        }

        internal static void DisableBehaviour(Behaviour b)
        {
            b.m_IsLive = false;
            Messages.Send(b, Msg.OnDisable);
        }

        internal static void SendDimensionsChange(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_IsLive && !b.m_Destroyed)
                {
                    Messages.Send(b, Msg.OnRectTransformDimensionsChange);
                }
            }
        }

        #endregion

        #region Destroy (internal)

        internal static void ScheduleDestroy(Object obj)
        {
            if (Object.IsNullOrDestroyed(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (obj.m_DestroyPending)
            {
                return;
            }
            obj.m_DestroyPending = true;
            s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNullOrDestroyed(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (component is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                return;
            }
            else if (component != null)
            {
                DestroyComponent(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
            s_NeedsCompact = true;
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> objects = new List<GameObject>();
            CollectAll(root, objects);
            foreach (GameObject go in objects)
            {
                go.m_DestroyPending = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_DestroyPending = true;
                }
            }
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.m_IsLive && !b.m_Destroyed)
                    {
                        DisableBehaviour(b);
                    }
                }
            }
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Destroyed)
                    {
                        Messages.Send(c, Msg.OnDestroy);
                    }
                }
            }
            root.m_Transform.SetParentRaw(null);
            foreach (GameObject go in objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Coroutines.StopAll(mb);
                        Invokes.Cancel(mb, null);
                    }
                }
            }
        }

        private static void DestroyComponent(Component c)
        {
            c.m_DestroyPending = true;
            Behaviour b = c as Behaviour;
            if (b != null && b.m_IsLive)
            {
                DisableBehaviour(b);
            }
            if (c.m_Awoken)
            {
                Messages.Send(c, Msg.OnDestroy);
            }
            c.m_Destroyed = true;
            if (c.m_GameObject != null)
            {
                Object.RemoveRef(c.m_GameObject.m_Components, c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
        }

        internal static void CompactRegistries()
        {
            if (!s_NeedsCompact)
            {
                return;
            }
            s_NeedsCompact = false;
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_PendingStart.RemoveAll(b => b.m_Destroyed);
            Coroutines.Compact();
            Invokes.Compact();
        }

        #endregion
    }

    internal enum Msg
    {
        Awake,
        OnEnable,
        Start,
        Update,
        LateUpdate,
        OnGUI,
        OnDisable,
        OnDestroy,
        OnApplicationQuit,
        OnRectTransformDimensionsChange
    }

    // Unity's messages: found by name, any visibility, on the most derived type that declares them.
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly string[] s_Names = Enum.GetNames(typeof(Msg));
        private static readonly Dictionary<Type, MethodInfo[]> s_ByType = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Parameterless = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Get(Type type, Msg message)
        {
            MethodInfo[] methods;
            if (!s_ByType.TryGetValue(type, out methods))
            {
                methods = new MethodInfo[s_Names.Length];
                for (int i = 0; i < s_Names.Length; i++)
                {
                    methods[i] = Find(type, s_Names[i]);
                }
                s_ByType[type] = methods;
            }
            return methods[(int)message];
        }

        private static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, Declared, null, parameters, null);
                if (method != null && !method.IsAbstract && !method.ContainsGenericParameters)
                {
                    return method;
                }
            }
            return null;
        }

        /// <summary>The most derived method of that name without parameters (Invoke).</summary>
        internal static MethodInfo FindParameterless(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Parameterless.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>(StringComparer.Ordinal);
                s_Parameterless[type] = byName;
            }
            MethodInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                found = Find(type, name);
                byName[name] = found;
            }
            return found;
        }

        internal static void Send(Component c, Msg message)
        {
            MethodInfo method = Get(c.GetType(), message);
            if (method != null)
            {
                Call(c, method);
            }
        }

        /// <summary>A message with one bool argument (OnApplicationPause).</summary>
        internal static void Send(Component c, string name, bool value)
        {
            MethodInfo method = Find(c.GetType(), name, typeof(bool));
            if (method != null)
            {
                Call(c, method, value);
            }
        }

        /// <summary>Calls the method; an exception is logged with Debug.LogException and the caller goes on.</summary>
        internal static object Call(object target, MethodInfo method, params object[] arguments)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
