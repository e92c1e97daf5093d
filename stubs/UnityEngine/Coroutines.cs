// Stand-in for the Unity engine: the yield instructions that coroutines wait on, and AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine can yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine after that many seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Resumes the coroutine at the end of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine on the first frame the predicate is true (checked even at timeScale 0).</summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    /// <summary>An operation that finishes on a later frame (a scene load or a web request).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone => IsDone();

        public float progress => isDone ? 1f : 0f;

        internal virtual bool IsDone() => done;
    }
}
