// Stand-in for the Unity engine: MonoBehaviour (the game's scripts: Invoke timers, coroutines, print).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;   // < 0: once
        }

        static List<Timer> timers = new List<Timer>();

        public bool useGUILayout { get; set; } = true;

        public static void print(object message)
        {
            Host.WriteLog(message == null ? "Null" : message.ToString());
        }

        public void Invoke(string methodName, float time)
        {
            timers.Add(new Timer { owner = this, method = methodName, due = Time.now + time, rate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            timers.Add(new Timer { owner = this, method = methodName, due = Time.now + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            timers.RemoveAll(t => t.owner == (object)this);
        }

        public void CancelInvoke(string methodName)
        {
            timers.RemoveAll(t => t.owner == (object)this && t.method == methodName);
        }

        public bool IsInvoking()
        {
            return timers.Exists(t => t.owner == (object)this);
        }

        public bool IsInvoking(string methodName)
        {
            return timers.Exists(t => t.owner == (object)this && t.method == methodName);
        }

        // the Invoke timers that are due (once per frame, after the coroutines)
        internal static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.owner.destroyed)
                    timers.Remove(t);
                if (t.due > Time.now + 1e-5 || !timers.Contains(t))
                    continue;
                if (t.rate < 0f)
                    timers.Remove(t);
                else
                    t.due += Math.Max(t.rate, Time.Step);
                Host.Call(t.owner, t.method, new object[0]);
            }
        }

        internal static void ResetAll()
        {
            timers.Clear();
            Coroutine.running.Clear();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            foreach (MethodInfo m in Host.Methods(GetType(), methodName))
            {
                object[] args;
                if (!Host.Fit(m, value == null ? new object[0] : new object[] { value }, out args))
                    continue;
                IEnumerator routine = (IEnumerator)m.Invoke(this, args);
                return Coroutine.Start(this, routine, methodName);
            }
            Host.WriteLog("ERROR: Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutine.running)
                if (c.owner == (object)this && c.method == methodName)
                    c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Coroutine.running)
                if (c.owner == (object)this)
                    c.done = true;
        }
    }
}
