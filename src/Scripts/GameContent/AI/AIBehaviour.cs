/*
 * Holds the ordered actions a bot runs for one status; only the first one is exposed, as the
 * priority action.
 */
using System.Collections.Generic;

namespace CyreLor.BOTS
{
    /// <summary>
    /// Действия бота для одного AIStatus; первое в списке - приоритетное.
    /// </summary>
    public class AIBehaviour
    {
        private readonly List<AIActionBase> actions = new List<AIActionBase>();

        public AIBehaviour(AIStatus status)
        {
            Status = status;
        }

        public AIStatus Status { get; }

        /// <summary>
        /// Null when the list is empty; actions added later wait behind the first until it is
        /// removed.
        /// </summary>
        public AIActionBase PriorityAction => actions.Count == 0 ? null : actions[0];

        public void AddAction(AIActionBase action)
        {
            actions.Add(action);
        }

        public void RemoveAction(AIActionBase action)
        {
            actions.Remove(action);
        }

        public void ClearActions()
        {
            actions.Clear();
        }
    }
}
