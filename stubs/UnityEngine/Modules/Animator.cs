// Stand-in for UnityEngine.Animator (Unity engine): no animation, only the parameters, speed and controller that are set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private HashSet<string> triggers = new HashSet<string>();

        public float speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        // Triggers stay set: there is no state machine to consume them.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
