using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// A static event named by T. Each coroutine handler runs on its own hidden object, so it
    /// outlives the object that registered it. Fire returns a WaitAll that ends when every
    /// coroutine handler it started has ended.
    /// </summary>
    public class DalEvent<T>
    {
        static readonly List<Action> handlers = new List<Action>();
        static readonly List<Func<IEnumerator>> coroutineHandlers = new List<Func<IEnumerator>>();

        public static void Register(Action handler)
        {
            handlers.Add(handler);
        }

        public static void Unregister(Action handler)
        {
            handlers.Remove(handler);
        }

        public static void RegisterCoroutine(Func<IEnumerator> handler)
        {
            coroutineHandlers.Add(handler);
        }

        public static void UnregisterCoroutine(Func<IEnumerator> handler)
        {
            coroutineHandlers.Remove(handler);
        }

        /// <summary>
        /// Copies of the lists are walked, so handlers may register or unregister while it runs.
        /// </summary>
        public static WaitAll Fire()
        {
            foreach (var handler in handlers.ToArray())
                handler();

            var waitAll = new WaitAll();
            foreach (var handler in coroutineHandlers.ToArray())
                waitAll.Add(handler());
            return waitAll;
        }

        /// <summary>
        /// Waits from its creation until the next Fire.
        /// </summary>
        public class WaitForEvent : CustomYieldInstruction
        {
            bool fired;

            public WaitForEvent()
            {
                Register(OnFire);
            }

            void OnFire()
            {
                fired = true;
                Unregister(OnFire);
            }

            public override bool keepWaiting => !fired;
        }
    }

    /// <summary>
    /// DalEvent&lt;T&gt; with one argument handed to every handler.
    /// </summary>
    public class DalEvent<T, A>
    {
        static readonly List<Action<A>> handlers = new List<Action<A>>();
        static readonly List<Func<A, IEnumerator>> coroutineHandlers = new List<Func<A, IEnumerator>>();

        public static void Register(Action<A> handler)
        {
            handlers.Add(handler);
        }

        public static void Unregister(Action<A> handler)
        {
            handlers.Remove(handler);
        }

        public static void RegisterCoroutine(Func<A, IEnumerator> handler)
        {
            coroutineHandlers.Add(handler);
        }

        public static void UnregisterCoroutine(Func<A, IEnumerator> handler)
        {
            coroutineHandlers.Remove(handler);
        }

        public static WaitAll Fire(A arg)
        {
            foreach (var handler in handlers.ToArray())
                handler(arg);

            var waitAll = new WaitAll();
            foreach (var handler in coroutineHandlers.ToArray())
                waitAll.Add(handler(arg));
            return waitAll;
        }

        public class WaitForEvent : CustomYieldInstruction
        {
            bool fired;

            public WaitForEvent()
            {
                Register(OnFire);
            }

            void OnFire(A arg)
            {
                fired = true;
                Unregister(OnFire);
            }

            public override bool keepWaiting => !fired;
        }
    }
}
