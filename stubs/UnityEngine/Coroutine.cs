// Stand-in for UnityEngine's coroutines and Invoke scheduling: Coroutine, WaitForSeconds (game
// time), WaitForEndOfFrame, nested IEnumerator / Coroutine yields, and MonoBehaviour.InvokeRepeating
// (Unity is not here; plain C#, driven by Engine.Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A running routine, as returned by StartCoroutine (it can be yielded to wait for its end).</summary>
    public sealed class Coroutine
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            Child
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal double m_Until;
        internal int m_YieldFrame;
        internal int m_YieldCount;
        internal Coroutine m_WaitingOn;
        // The routine started by "yield return someIEnumerator": stopped together with this one.
        internal Coroutine m_Nested;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        /// <summary>Resumes in the first frame at least this much game time (Time.time) later.</summary>
        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the frame, after OnGUI.</summary>
    public sealed class WaitForEndOfFrame
    {
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("StartCoroutine: routine is null");
            }
            if (Object.IsNullOrDestroyed(owner) || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine up to its next yield and records what it waits for.
        private static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co.m_Done)
                {
                    return;
                }
                bool more;
                try
                {
                    more = co.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    // Stopped from inside itself.
                    return;
                }
                if (!more)
                {
                    Finish(co);
                    return;
                }

                object yielded = co.m_Routine.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_YieldCount++;
                co.m_WaitingOn = null;

                if (yielded == null)
                {
                    co.m_Wait = Coroutine.Wait.NextFrame;
                    return;
                }
                WaitForSeconds seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    co.m_Wait = Coroutine.Wait.Seconds;
                    co.m_Until = Time.s_Time + seconds.m_Seconds;
                    return;
                }
                if (yielded is WaitForEndOfFrame)
                {
                    co.m_Wait = Coroutine.Wait.EndOfFrame;
                    return;
                }
                Coroutine other = yielded as Coroutine;
                if (other != null)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }
                    WaitFor(co, other);
                    return;
                }
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    Coroutine child = new Coroutine(co.m_Owner, nested);
                    s_Running.Add(child);
                    Advance(child);
                    if (child.m_Done)
                    {
                        continue;
                    }
                    co.m_Nested = child;
                    WaitFor(co, child);
                    return;
                }
                // Anything else (e.g. yield return 0) waits one frame.
                co.m_Wait = Coroutine.Wait.NextFrame;
                return;
            }
        }

        private static void WaitFor(Coroutine co, Coroutine child)
        {
            co.m_Wait = Coroutine.Wait.Child;
            co.m_WaitingOn = child;
            if (child.m_Waiters == null)
            {
                child.m_Waiters = new List<Coroutine>();
            }
            child.m_Waiters.Add(co);
        }

        // Ends the routine and resumes the routines that waited for it at once.
        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            if (co.m_Waiters == null)
            {
                return;
            }
            Coroutine[] waiters = co.m_Waiters.ToArray();
            co.m_Waiters = null;
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.m_Done && waiter.m_Wait == Coroutine.Wait.Child && ReferenceEquals(waiter.m_WaitingOn, co))
                {
                    waiter.m_WaitingOn = null;
                    waiter.m_Nested = null;
                    if (OwnerAlive(waiter))
                    {
                        Advance(waiter);
                    }
                    else
                    {
                        Stop(waiter);
                    }
                }
            }
        }

        private static bool OwnerAlive(Coroutine co)
        {
            return !Object.IsNullOrDestroyed(co.m_Owner) && co.m_Owner.m_GameObject.activeInHierarchy;
        }

        internal static void Stop(Coroutine co)
        {
            while (co != null && !co.m_Done)
            {
                co.m_Done = true;
                co = co.m_Nested;
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running)
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    co.m_Done = true;
                }
            }
        }

        // After Update: routines that yielded null or whose WaitForSeconds has passed (not those that yielded in this frame).
        internal static void ResumeFrame()
        {
            Resume(false);
        }

        // After OnGUI: routines waiting for the end of the frame.
        internal static void ResumeEndOfFrame()
        {
            Resume(true);
        }

        private static void Resume(bool endOfFrame)
        {
            Coroutine[] snapshot = s_Running.ToArray();
            int[] counts = new int[snapshot.Length];
            for (int i = 0; i < snapshot.Length; i++)
            {
                counts[i] = snapshot[i].m_YieldCount;
            }
            int frame = Time.frameCount;
            double now = Time.s_Time;
            for (int i = 0; i < snapshot.Length; i++)
            {
                Coroutine co = snapshot[i];
                if (co.m_Done || co.m_YieldCount != counts[i])
                {
                    continue;
                }
                bool due;
                if (endOfFrame)
                {
                    due = co.m_Wait == Coroutine.Wait.EndOfFrame;
                }
                else if (co.m_YieldFrame >= frame)
                {
                    due = false;
                }
                else
                {
                    due = co.m_Wait == Coroutine.Wait.NextFrame
                        || (co.m_Wait == Coroutine.Wait.Seconds && now + 1E-06 >= co.m_Until);
                }
                if (!due)
                {
                    continue;
                }
                if (!OwnerAlive(co))
                {
                    Stop(co);
                    continue;
                }
                Advance(co);
            }
            Compact();
        }

        internal static void Compact()
        {
            s_Running.RemoveAll(co => co.m_Done);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_Running)
            {
                co.m_Done = true;
            }
            s_Running.Clear();
        }
    }

    internal static class Invokes
    {
        private sealed class Entry
        {
            internal MonoBehaviour Owner;
            internal string MethodName;
            internal double Next;
            internal double Rate;
            internal bool Cancelled;
        }

        private static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string methodName, float delay, float rate)
        {
            s_Entries.Add(new Entry { Owner = owner, MethodName = methodName, Next = Time.s_Time + delay, Rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            foreach (Entry e in s_Entries)
            {
                if (ReferenceEquals(e.Owner, owner) && (methodName == null || e.MethodName == methodName))
                {
                    e.Cancelled = true;
                }
            }
        }

        // Each due entry is called once per frame; a repeating one is then due rate seconds later.
        internal static void RunDue()
        {
            double now = Time.s_Time;
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Cancelled || now + 1E-06 < e.Next)
                {
                    continue;
                }
                if (Object.IsNullOrDestroyed(e.Owner))
                {
                    e.Cancelled = true;
                    continue;
                }
                if (e.Rate > 0)
                {
                    e.Next += e.Rate;
                }
                else
                {
                    e.Cancelled = true;
                }
                MethodInfo method = Messages.FindParameterless(e.Owner.GetType(), e.MethodName);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.MethodName + " couldn't be called.");
                    continue;
                }
                Messages.Call(e.Owner, method);
            }
            Compact();
        }

        internal static void Compact()
        {
            s_Entries.RemoveAll(e => e.Cancelled);
        }

        internal static void Clear()
        {
            s_Entries.Clear();
        }
    }
}
