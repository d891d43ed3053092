using UnityEngine;

namespace CyreLor.BOTS
{
    /// <summary>
    /// Идти за точкой (Transform), пока не дойдёт или не выйдет время.
    /// </summary>
    public class FollowAction : AIActionBase
    {
        private readonly Transform target;

        public FollowAction(Transform target, AI ai, float time) : base(ai, time)
        {
            this.target = target;
        }

        public override AIAction ActionType => AIAction.Follow;

        protected override bool Execute()
        {
            if (target == null || TimeIsOut)
                return true;
            return ai.Follow(target.position);
        }
    }
}
