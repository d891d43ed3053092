/*
 * Moves a bot to a fixed point through AI.MoveToPoint and halts it on arrival.
 */
using UnityEngine;

namespace CyreLor.BOTS
{
    /// <summary>
    /// Дойти до точки (до stopDistance от неё).
    /// </summary>
    public class MovementAction : AIActionBase
    {
        private readonly Vector3 point;
        private readonly float stopDistance;

        /// <summary>
        /// A time of -1 makes the action untimed, so it lasts until the bot reaches the point.
        /// </summary>
        public MovementAction(Vector3 point, float stopDistance, AI ai) : base(ai, -1)
        {
            this.point = point;
            this.stopDistance = stopDistance;
        }

        public override AIAction ActionType => AIAction.Movement;

        protected override bool Execute()
        {
            if (!ai.MoveToPoint(point, stopDistance))
                return false;
            // Zeroing the axis on arrival stops the character instead of leaving it moving in the
            // last direction.
            ai.PController.SetAxis(0, 0);
            return true;
        }
    }
}
