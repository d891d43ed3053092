// Stand-in for Unity's coroutines and yield instructions: what a routine waits for, checked by PlayerLoop each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind
        {
            Frame,
            FixedUpdate,
            EndOfFrame
        }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object waitingFor;
        private float resumeAt;
        private int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Wait(object instruction)
        {
            waitingFor = instruction;
            frame = Time.frameCount;
            if (instruction is WaitForSeconds seconds)
                resumeAt = Time.time + seconds.seconds;
        }

        internal bool IsReady(Kind kind)
        {
            switch (waitingFor)
            {
                case WaitForEndOfFrame _:
                    return kind == Kind.EndOfFrame;
                case WaitForFixedUpdate _:
                    return kind == Kind.FixedUpdate;
                case WaitForSeconds _:
                    return kind == Kind.Frame && Time.time >= resumeAt - 1e-5f;
                case CustomYieldInstruction custom:
                    return kind == Kind.Frame && !custom.keepWaiting;
                case Coroutine other:
                    return kind == Kind.Frame && other.done;
                case AsyncOperation operation:
                    return kind == Kind.Frame && operation.isDone;
                default:
                    return kind == Kind.Frame && Time.frameCount > frame;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting => Time.realtimeSinceStartup < until - 1e-5f;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Starts done, and progress is only 0 or 1, whereas in Unity an operation reports progress
        /// as it loads and a scene load holds at 0.9 while allowSceneActivation is false, which
        /// this class does not act on.
        /// </summary>
        public bool isDone { get; internal set; } = true;
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
    }
}
