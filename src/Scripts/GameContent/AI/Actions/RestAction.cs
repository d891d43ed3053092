/*
 * Keeps a bot standing for the given seconds by zeroing its axis every frame, and ends when the
 * time runs out.
 */
namespace CyreLor.BOTS
{
    /// <summary>
    /// Стоять на месте time сек.
    /// </summary>
    public class RestAction : AIActionBase
    {
        public RestAction(float time, AI ai) : base(ai, time)
        {
        }

        public override AIAction ActionType => AIAction.Rest;

        protected override bool Execute()
        {
            ai.PController.SetAxis(0, 0);
            return TimeIsOut;
        }
    }
}
