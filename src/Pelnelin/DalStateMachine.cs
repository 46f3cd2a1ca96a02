/*
 * Keeps a current state and moves it along action-keyed edges registered per state, optionally
 * calling back with the old and new state before the move. A state must be added before
 * transitions leave it.
 */
using System;
using System.Collections.Generic;

namespace Pelnelin
{
    public class DalStateMachine<S, A>
    {
      
        public S currentState;
        
        private Dictionary<S, State> states = new Dictionary<S, State>();
        private class State
        {
            public Dictionary<A, S> actions = new Dictionary<A, S>();
            public Dictionary<A, TransitionCallback> transitionCallbacks = new Dictionary<A, TransitionCallback>();
        }

        public void AddState(S s)
        {
            states.Add(s, new State());
        }

        public delegate void TransitionCallback(S from, S to);

        /// <summary>
        /// An unknown fromState or an action already used from that state throws.
        /// </summary>
        public void AddTransition(S fromState, S toState, A action, TransitionCallback OnTransition = null)
        {
            states[fromState].actions.Add(action, toState);
            states[fromState].transitionCallbacks.Add(action, OnTransition);
        }

        

        /// <summary>
        /// Returns false and leaves the state unchanged when no edge matches; currentState must be
        /// an added state or the lookup throws.
        /// </summary>
        public bool Action(A action)
        {
            if (states[currentState].actions.TryGetValue(action, out var to))
            {

                if (states[currentState].transitionCallbacks[action] != null)
                {
                    states[currentState].transitionCallbacks[action].Invoke(currentState, to);
                }
                currentState = to;
                return true;
            }

            return false;
        }
    }
}
