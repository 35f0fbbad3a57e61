// Stand-in for Unity's Instantiate (Unity is not here; plain C#): clones a GameObject and all its
// children with new component instances (their field initialisers run), then copies the fields
// Unity would serialise, pointing references to objects inside the cloned hierarchy at their
// clones (also inside arrays, List<T> and UnityEvent listeners). Awake / OnEnable come last.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Builds the copy in two passes: CloneObject makes the GameObject tree with fresh components
    /// and records each original-to-copy pair in a shared map, then CopyState fills every pair,
    /// with TryCloneValue pointing references into the copy through that map. The root stays
    /// inactive until every field is set, so no Awake or OnEnable sees a half-filled component.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly s_StubAssembly = typeof(Object).Assembly;
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly Dictionary<Type, FieldInfo[]> s_CopiedFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// The clone is a root (at position, if given), active like the original, and gets Awake /
        /// OnEnable if active in the hierarchy after every field is set.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position)
        {
            if (Object.IsNullOrDestroyed(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component sourceComponent = original as Component;
            GameObject source = sourceComponent != null ? sourceComponent.m_GameObject : (GameObject)original;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObject(source, null, map, pairs);
            root.m_ActiveSelf = false;
            root.name = source.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyState(pair.Key, pair.Value, map);
            }

            if (position.HasValue)
            {
                root.m_Transform.localPosition = position.Value;
            }
            root.m_ActiveSelf = source.m_ActiveSelf;
            if (root.activeInHierarchy)
            {
                Engine.Activate(root);
            }
            return sourceComponent != null ? (Object)map[sourceComponent] : root;
        }

        // The object and its children, with new (not yet filled) components; no messages.
        private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.name, parent == null ? false : source.m_ActiveSelf, source.m_Transform is RectTransform);
            map[source] = clone;
            if (parent != null)
            {
                clone.m_Transform.SetParentRaw(parent);
            }
            foreach (Component component in source.m_Components)
            {
                if (component.m_Destroyed)
                {
                    continue;
                }
                Component copy;
                if (component is Transform)
                {
                    copy = clone.m_Transform;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    clone.AttachComponent(copy);
                }
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (!child.m_GameObject.m_Destroyed)
                {
                    CloneObject(child.m_GameObject, clone.m_Transform, map, pairs);
                }
            }
            return clone;
        }

        private static void CopyState(Component source, Component target, Dictionary<object, object> map)
        {
            Transform sourceTransform = source as Transform;
            if (sourceTransform != null)
            {
                ((Transform)target).CopyTransformState(sourceTransform);
                return;
            }
            Behaviour sourceBehaviour = source as Behaviour;
            if (sourceBehaviour != null)
            {
                ((Behaviour)target).m_Enabled = sourceBehaviour.m_Enabled;
            }
            foreach (FieldInfo field in CopiedFields(source.GetType()))
            {
                bool stubField = field.DeclaringType.Assembly == s_StubAssembly;
                object value;
                if (TryCloneValue(field.GetValue(source), map, stubField, 0, out value))
                {
                    field.SetValue(target, value);
                }
            }
        }

        // Game types: public fields; the stand-ins' own types: all their fields. The engine base
        // classes' book-keeping is never copied; [NonSerialized] never.
        private static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_CopiedFields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == s_StubAssembly;
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    // Only public fields of game types are copied here; Unity also copies private
                    // fields marked [SerializeField], which in this stub keep the clone's
                    // initialiser value.
                    if (stub || field.IsPublic)
                    {
                        list.Add(field);
                    }
                }
            }
            fields = list.ToArray();
            s_CopiedFields[type] = fields;
            return fields;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        // false: leave the clone's own (initialiser) value.
        private static bool TryCloneValue(object value, Dictionary<object, object> map, bool stubField, int depth, out object result)
        {
            result = value;
            if (value == null)
            {
                return true;
            }
            Type type = value.GetType();
            if (value is string || type.IsValueType || value is Type)
            {
                return true;
            }
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                object mapped;
                if (map.TryGetValue(unityObject, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            UnityEventBase unityEvent = value as UnityEventBase;
            if (unityEvent != null)
            {
                UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(type, true);
                unityEvent.CopyListenersTo(copy, d => RemapDelegate(d, map));
                result = copy;
                return true;
            }
            Delegate del = value as Delegate;
            if (del != null)
            {
                // A plain delegate field is copied here with its targets remapped; Unity does not
                // serialise delegates, so its clone keeps the field's initialiser value.
                result = RemapDelegate(del, map);
                return true;
            }
            if (depth > 8)
            {
                return !stubField;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    // A multi-dimensional array is copied shallowly here; Unity does not serialise
                    // such arrays, so its clone keeps the field's initialiser value.
                    result = array.Clone();
                    return true;
                }
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    TryCloneValue(array.GetValue(i), map, false, depth + 1, out element);
                    copy.SetValue(element, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                foreach (object item in list)
                {
                    object element;
                    TryCloneValue(item, map, false, depth + 1, out element);
                    copy.Add(element);
                }
                result = copy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                // A [Serializable] class of the game or the stand-ins is copied by value, like Unity does.
                object copy = s_MemberwiseClone.Invoke(value, null);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(Declared))
                    {
                        if (field.IsLiteral)
                        {
                            continue;
                        }
                        object element;
                        if (TryCloneValue(field.GetValue(value), map, false, depth + 1, out element))
                        {
                            field.SetValue(copy, element);
                        }
                    }
                }
                result = copy;
                return true;
            }
            // Other objects (dictionaries, plain classes): a game field keeps the same reference; a
            // stand-in's own field keeps the clone's initialiser value.
            return !stubField;
        }

        // A listener whose target is a GameObject or component inside the clone calls the clone's.
        private static Delegate RemapDelegate(Delegate del, Dictionary<object, object> map)
        {
            Delegate[] calls = del.GetInvocationList();
            Delegate result = null;
            bool changed = false;
            foreach (Delegate call in calls)
            {
                Delegate mapped = call;
                object target;
                if (call.Target != null && map.TryGetValue(call.Target, out target))
                {
                    mapped = Delegate.CreateDelegate(call.GetType(), target, call.Method);
                    changed = true;
                }
                result = Delegate.Combine(result, mapped);
            }
            return changed ? result : del;
        }
    }
}
