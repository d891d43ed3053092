/*
 * Sets up the AI on the same GameObject from inspector fields. In Start, a target adds a Follow
 * action under Aggression, and a way index of zero or more adds a Patrol under Calmness.
 * SetRandomWay and the SetWay overloads let other code assign a way later; every action is built
 * through ActionsFactory.CreateAction.
 */
using UnityEngine;

namespace CyreLor.BOTS
{
    public class AISettings : MonoBehaviour
    {
        [SerializeField]
        AI ai;
        /// <summary>
        /// -1 means no way at start; Start only patrols when it is 0 or more.
        /// </summary>
        [SerializeField]
        int wayIndex = -1;
        [SerializeField]
        Transform target;

        /// <summary>
        /// With nothing serialized, the first read looks up the AI component and caches it.
        /// </summary>
        private AI AI {
            get {
                if (ai == null)
                {
                    ai = GetComponent<AI>();
                }
                return ai;
            }
        }
        private void Start()
        {
            if (target != null && AI != null)
            {
                // Reading AI in the condition has already filled the ai field passed here.
                AI.AddAction(AIStatus.Aggression, ActionsFactory.
                    CreateAction(AIAction.Follow, target,ai,-1f));
            }
            if (wayIndex>=0)
            {
                SetWay(wayIndex);
            }
        }

        public void SetRandomWay()
        {
            SetWay(ExtensionsBase.
                    Instance<IWays>(StaticType.Ways)
                    .GetRandom());
        }

        public void SetWay(int wayIndex)
        {
            this.wayIndex = wayIndex;
            SetWay(ExtensionsBase.
                    Instance<IWays>(StaticType.Ways)
                    .GetByIndex(wayIndex));
        }

        public void SetWay(Way way)
        {
            // A null way or a missing AI adds nothing.
            if (way != null && AI != null)
            {
                // Patrol begins at the way point nearest this object.
                AI.AddAction(AIStatus.Calmness, ActionsFactory.CreateAction(AIAction.Patrol,
                    way, ai, way.GetNearIndex(this.transform.position), false));
            }
        }
    }
}
