// Stand-in for UnityEngine.Animator: keeps the parameters the game sets and the state it plays; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool isInitialized => isActiveAndEnabled;

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetInteger(string name, int value) => ints[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;

        // A trigger is a bool that stays set until a transition consumes it, and none does headless.
        public void SetTrigger(string name) => bools[name] = true;
    }
}
