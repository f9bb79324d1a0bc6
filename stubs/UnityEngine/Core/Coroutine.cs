// Stand-in for UnityEngine's coroutine types (Unity engine): Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime = -1;
        internal bool endOfFrame;
        internal Coroutine waitingOn;
        internal AsyncOperation waitingOnOperation;
        internal List<Coroutine> waiters;

        internal Coroutine()
        {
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
}
