// Stand-in for Unity's coroutines and yield instructions: resumed by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines here run only inside Engine.Step, which calls Resume once after Update and once
    /// at the end of the frame; a yielded WaitForFixedUpdate falls to the default case in Ready and
    /// resumes on the next step, because no fixed-update loop exists, unlike Unity.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal string _method;
        internal object _wait;
        internal int _waitFrame;
        internal float _waitUntil;
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float _until = -1f;
        readonly float _time;
        public WaitForSecondsRealtime(float time) { _time = time; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f) _until = Time.realtimeSinceStartup + _time;
                if (Time.realtimeSinceStartup < _until) return true;
                _until = -1f;
                return false;
            }
        }

        internal void Begin() { _until = Time.realtimeSinceStartup + _time; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => !_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;
        public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
        public override bool keepWaiting => _predicate();
    }

    internal static class Coroutines
    {
        const string InvokePrefix = "invoke:";
        static readonly List<Coroutine> _running = new List<Coroutine>();

        internal static void Clear() => _running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method = null)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{(owner ? owner.name : "null")}' is inactive!");
                return null;
            }
            var co = new Coroutine { _owner = owner, _routine = routine, _method = method };
            _running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co._routine.MoveNext())
                {
                    co._done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co._done = true;
                Debug.LogException(e);
                return;
            }
            object wait = co._routine.Current;
            co._waitFrame = Time.frameCount;
            if (wait is WaitForSeconds w) co._waitUntil = Time.time + w._seconds;
            else if (wait is WaitForSecondsRealtime r) r.Begin();
            else if (wait is IEnumerator nested && !(wait is CustomYieldInstruction)) wait = Start(co._owner, nested);
            co._wait = wait;
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co._waitFrame) return false;
            switch (co._wait)
            {
                case WaitForSeconds _: return Time.time >= co._waitUntil;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine child: return child._done;
                default: return true;
            }
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in _running.ToArray())
            {
                if (co._done) continue;
                if (!co._owner)
                {
                    co._done = true;
                    continue;
                }
                bool atEnd = co._wait is WaitForEndOfFrame;
                if (endOfFrame ? atEnd : !atEnd && Ready(co)) Advance(co);
            }
            _running.RemoveAll(c => c._done);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine._owner == owner) routine._done = true;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine) => StopWhere(c => c._owner == owner && c._routine == routine);
        internal static void Stop(MonoBehaviour owner, string method) => StopWhere(c => c._owner == owner && c._method == method);
        internal static void StopAll(MonoBehaviour owner) => StopWhere(c => c._owner == owner && !IsInvoke(c));

        internal static void StopInvokes(MonoBehaviour owner) => StopWhere(c => c._owner == owner && IsInvoke(c));

        static bool IsInvoke(Coroutine c) => c._method != null && c._method.StartsWith(InvokePrefix);

        static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in _running)
            {
                if (match(c)) c._done = true;
            }
        }
    }
}
