// Stand-in for UnityEngine.Animation (the legacy clip player): its clips' states by name; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; }
        public int layer { get; set; }
        public float weight { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // The clip's state; the clips themselves are missing art, so a state is made for any name asked for.
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var state))
                    states[name] = state = new AnimationState(name);
                return state;
            }
        }

        // Blends the clip towards the target weight; headless it is there at once.
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            this[animation].weight = targetWeight;
        }
    }
}
