// Stand-in for the Unity engine: Coroutine (a running IEnumerator of a MonoBehaviour, stepped each frame).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal static List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal string method;
        internal bool done;
        IEnumerator routine;
        int resumeFrame;
        double resumeTime;
        Coroutine waitFor;

        // runs the routine at once up to its first yield, as Unity does
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
            running.Add(c);
            c.Step();
            return c;
        }

        void Step()
        {
            object current;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
                current = routine.Current;
            }
            catch (Exception e)
            {
                Host.LogException(e);
                done = true;
                return;
            }
            resumeFrame = Time.frameCount + 1;
            resumeTime = 0;
            waitFor = null;
            // Any other yielded value resumes on the next frame, but in Unity a WaitForEndOfFrame
            // resumes at the end of the same frame.
            if (current is WaitForSeconds)
                resumeTime = Time.now + ((WaitForSeconds)current).seconds;
            else if (current is Coroutine)
                waitFor = (Coroutine)current;
            else if (current is IEnumerator)
                waitFor = Start(owner, (IEnumerator)current, null);
        }

        // once per frame, after Update
        internal static void RunAll()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done)
                    continue;
                // Only destruction stops a routine here, but Unity also stops a MonoBehaviour's
                // coroutines when its GameObject is deactivated.
                if (c.owner.destroyed)
                    c.done = true;
                else if (Time.frameCount >= c.resumeFrame && Time.now + 1e-5 >= c.resumeTime && (c.waitFor == null || c.waitFor.done))
                    c.Step();
            }
            running.RemoveAll(c => c.done);
        }
    }
}
