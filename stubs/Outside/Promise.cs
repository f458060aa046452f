// Stand-in for the RSG promise library (IPromise, Promise): non-generic promises, settled synchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        void Done(Action onResolved);
        void Done(Action onResolved, Action<Exception> onRejected);
    }

    /// <summary>
    /// Has neither RSG's resolver constructor nor static helpers such as Promise.All and
    /// Promise.Resolved; only Resolve and Reject settle it.
    /// </summary>
    public class Promise : IPromise
    {
        private enum State { Pending, Resolved, Rejected }

        private State _state;
        private Exception _error;
        private readonly List<Action> _resolvedHandlers = new List<Action>();
        private readonly List<Action<Exception>> _rejectedHandlers = new List<Action<Exception>>();

        public void Resolve()
        {
            Settle(State.Resolved, null);
            foreach (Action handler in _resolvedHandlers.ToArray())
            {
                handler();
            }
            Clear();
        }

        public void Reject(Exception ex)
        {
            Settle(State.Rejected, ex);
            foreach (Action<Exception> handler in _rejectedHandlers.ToArray())
            {
                handler(ex);
            }
            Clear();
        }

        // A throw in onResolved rejects the returned promise; a rejection passes down the chain.
        public IPromise Then(Action onResolved)
        {
            var result = new Promise();
            Subscribe(() =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                result.Resolve();
            }, result.Reject);
            return result;
        }

        // Ends a chain: a rejection that reaches it is only logged (RSG raises it to listeners, none here).
        public void Done(Action onResolved)
        {
            ((Promise)Then(onResolved)).Subscribe(() => { }, ex => Debug.LogWarning("Unhandled promise rejection: " + ex));
        }

        // Ends a chain: a rejection, or a throw in onResolved, goes to onRejected.
        public void Done(Action onResolved, Action<Exception> onRejected)
        {
            ((Promise)Then(onResolved)).Subscribe(() => { }, onRejected);
        }

        private void Settle(State state, Exception ex)
        {
            if (_state != State.Pending)
            {
                // RSG throws its PromiseStateException here, so a catch for that type would miss
                // this InvalidOperationException.
                throw new InvalidOperationException("Promise already settled: " + _state);
            }
            _state = state;
            _error = ex;
        }

        private void Subscribe(Action onResolved, Action<Exception> onRejected)
        {
            if (_state == State.Resolved)
            {
                onResolved();
            }
            else if (_state == State.Rejected)
            {
                onRejected(_error);
            }
            else
            {
                _resolvedHandlers.Add(onResolved);
                _rejectedHandlers.Add(onRejected);
            }
        }

        private void Clear()
        {
            _resolvedHandlers.Clear();
            _rejectedHandlers.Clear();
        }
    }
}
