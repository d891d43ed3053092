namespace CyreLor.BOTS
{
    /// <summary>
    /// Преследовать другого персонажа, пока он жив, не догнан и не вышло время.
    /// </summary>
    public class FollowPController : AIActionBase
    {
        private readonly PController target;

        public FollowPController(PController target, AI ai, float time) : base(ai, time)
        {
            this.target = target;
        }

        public override AIAction ActionType => AIAction.Follow;

        protected override bool Execute()
        {
            if (target == null || !target.Enabled || TimeIsOut)
                return true;
            return ai.Follow(target.position);
        }
    }
}
