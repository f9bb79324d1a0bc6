// Stand-in for UnityEngine.AsyncOperation (Unity engine): progress of an asynchronous scene load/unload.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        private bool done;

        public bool allowSceneActivation { get; set; } = true;

        public bool isDone => done;

        public float progress => progressValue;

        internal void Complete()
        {
            done = true;
            progressValue = 1f;
        }
    }
}
