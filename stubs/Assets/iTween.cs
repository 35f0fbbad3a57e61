// Stand-in for iTween (the outside tweening asset, global namespace), not the real asset: only
// Hash, ValueTo for float values, Stop(GameObject) and the one ease type the game uses.
// ValueTo adds an iTween component to its target; each frame (Update, Time.deltaTime) it eases
// from "from" to "to" over "time" seconds (default 1) with easeOutQuad (whatever "easetype" says)
// and calls the "onupdate" method by name with the current value on every component
// of "onupdatetarget" (default: the target) that declares it; the last call gets exactly "to";
// then the component removes itself. As with the asset's SendMessage, a method whose one
// parameter does not take a float is not called: an error is logged instead.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutQuad
    }

    private float from;
    private float to;
    private float duration;
    private GameObject updateTarget;
    private string updateMethod;
    private float elapsed;
    private bool stopped;

    /// <summary>Makes a Hashtable from alternating keys and values (keys are lower-cased).</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2)
        {
            object key = args[i] is string ? ((string)args[i]).ToLowerInvariant() : args[i];
            hashTable[key] = args[i + 1];
        }
        return hashTable;
    }

    /// <summary>Tweens a float from "from" to "to", calling "onupdate" with the value each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
        {
            Debug.LogError("iTween Error: ValueTo() needs a target and arguments.");
            return;
        }
        if (!args.Contains("from") || !args.Contains("to") || !(args["onupdate"] is string))
        {
            Debug.LogError("iTween Error: ValueTo() requires 'from', 'to' and an 'onupdate' callback function.");
            return;
        }

        iTween tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.updateTarget = args["onupdatetarget"] as GameObject ?? target;
        tween.updateMethod = (string)args["onupdate"];
    }

    /// <summary>Stops and removes every iTween on the object.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
            return;
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.stopped = true;
            Destroy(tween);
        }
    }

    void Update()
    {
        if (stopped)
            return;
        if (updateMethod == null)
        {
            // Not made by ValueTo (e.g. a copy from Instantiate): nothing to tween.
            stopped = true;
            Destroy(this);
            return;
        }

        elapsed += Time.deltaTime;
        float percentage = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
        // easeOutQuad.
        float value = percentage >= 1f ? to : from + (to - from) * percentage * (2f - percentage);
        if (percentage >= 1f)
        {
            stopped = true;
            Destroy(this);
        }
        SendUpdate(value);
    }

    private void SendUpdate(float value)
    {
        // Like SendMessage: only an active target, every MonoBehaviour that has the method.
        if (updateTarget == null || !updateTarget.activeInHierarchy)
            return;

        bool received = false;
        foreach (MonoBehaviour component in updateTarget.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindMethod(component.GetType(), updateMethod);
            if (method == null)
                continue;
            received = true;
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = null;
            if (parameters.Length == 1)
            {
                if (!parameters[0].ParameterType.IsAssignableFrom(typeof(float)))
                {
                    Debug.LogError("iTween: " + component.GetType().Name + "." + updateMethod + " does not take a float");
                    continue;
                }
                arguments = new object[] { value };
            }
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
        if (!received)
        {
            Debug.LogError("iTween: no component of " + updateTarget.name + " has a method " + updateMethod);
        }
    }

    // The most derived instance method of that name taking at most one parameter.
    private static MethodInfo FindMethod(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == name && method.GetParameters().Length <= 1)
                    return method;
            }
        }
        return null;
    }
}
