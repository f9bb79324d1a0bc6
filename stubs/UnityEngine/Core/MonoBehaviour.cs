// Stand-in for UnityEngine.MonoBehaviour (Unity engine): a script component with Unity messages and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;
        internal Messages messages;

        internal override void OnEnabledChanged()
        {
            Engine.SyncBehaviour(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(routine);
        }
    }
}
