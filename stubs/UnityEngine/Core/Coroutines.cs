// Stand-in for Unity's coroutines and yield instructions (Unity engine): Coroutine, WaitForSeconds(Realtime),
// WaitForFixedUpdate, CustomYieldInstruction; resumed by Simulation's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Like Unity's, an IEnumerator: a yielded one runs as a nested routine, polled once a frame.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        /// <summary>
        /// Private and fixed here; Unity's WaitForSecondsRealtime exposes waitTime as a settable
        /// property.
        /// </summary>
        readonly float waitTime;
        double until = -1;
        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                    until = Time.unscaledTimeD + waitTime;
                bool wait = Time.unscaledTimeD < until - 1e-6;
                if (!wait)
                    until = -1;
                return wait;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Seconds, Fixed, Routine }

        internal MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal double until;
        internal int stamp;             // frame (or fixed step) in which it yielded
        Coroutine waitingOn;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Simulation.coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop()
        {
            if (done)
                return;
            done = true;
            wait = Wait.None;
            Simulation.coroutines.Remove(this);
            foreach (var w in waiters.ToArray())
                if (!w.done && w.waitingOn == this)
                    w.Advance();
            waiters.Clear();
        }

        // Whether this waiting coroutine may resume now, in the given phase.
        internal bool Due(Wait phase)
        {
            if (done || wait != phase)
                return false;
            switch (phase)
            {
                case Wait.Frame:
                    return stamp < Simulation.frame;
                case Wait.Seconds:
                    return stamp < Simulation.frame && Time.timeAsDouble >= until - 1e-6;
                case Wait.Fixed:
                    return stamp < Simulation.fixedStep;
                default:
                    return true;
            }
        }

        internal void Advance()
        {
            wait = Wait.None;
            waitingOn = null;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done)
                    return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                stamp = Simulation.frame;
                switch (y)
                {
                    case WaitForSeconds w:
                        wait = Wait.Seconds;
                        until = Time.timeAsDouble + w.seconds;
                        return;
                    case WaitForFixedUpdate _:
                        wait = Wait.Fixed;
                        stamp = Simulation.fixedStep;
                        return;
                    case Coroutine co when !co.done:
                        wait = Wait.Routine;
                        waitingOn = co;
                        co.waiters.Add(this);
                        return;
                    case IEnumerator e:
                        stack.Push(e);
                        continue;
                    default:
                        wait = Wait.Frame;
                        return;
                }
            }
        }
    }
}
