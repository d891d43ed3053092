/*
 * Walks a bot around the way's waypoints in a loop; the action ends only when the way has no
 * points.
 */
namespace CyreLor.BOTS
{
    /// <summary>
    /// Обход точек пути по кругу (PatrolMode.Cycle), начиная с index; backward - в обратном порядке. Не заканчивается.
    /// </summary>
    public class PatrolAction : AIActionBase
    {
        /// <summary>
        /// Each waypoint counts as reached within 0.5 units.
        /// </summary>
        private const float StopDistance = 0.5f;

        private readonly Way way;
        private readonly bool backward;
        private int index;

        public PatrolAction(Way way, AI ai, int index, bool backward) : base(ai, -1)
        {
            this.way = way;
            this.index = index;
            this.backward = backward;
        }

        public override AIAction ActionType => AIAction.Patrol;

        protected override bool Execute()
        {
            var points = way.Waypoints;
            if (points.Length == 0)
                return true;
            if (ai.MoveToPoint(points[index].Position, StopDistance))
            {
                // Adding Length - 1 modulo Length steps one point back: with 4 points, index 0
                // going backward becomes 3, and index 3 going forward becomes 0.
                index = (index + (backward ? points.Length - 1 : 1)) % points.Length;
            }
            return false;
        }
    }
}
