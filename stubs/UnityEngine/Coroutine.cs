// Stand-in for Unity's coroutine types: Coroutine, the yield instructions the game waits on, and
// AsyncOperation. Engine.cs resumes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        internal bool done;
        internal float resumeAt;
        internal bool atEndOfFrame;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            string typeName = routine.GetType().Name;
            int end = typeName.IndexOf('>');
            methodName = typeName.StartsWith("<") && end > 1 ? typeName.Substring(1, end - 1) : typeName;
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Clear()
        {
            resumeAt = 0f;
            atEndOfFrame = false;
            waitFor = null;
            waitOp = null;
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Resumes on the next frame: the stand-in has no separate physics step.</summary>
    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Progress jumps from 0 to 1, unlike Unity, which reports values in between while loading.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }

        public bool allowSceneActivation { get; set; } = true;
    }
}
