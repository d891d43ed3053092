/*
 * Static AI dispatcher registered under StaticType.AIDispatcher. It subscribes to the Connector at
 * Start and passes messages on to the base StaticBehaviour handling.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
	public class AIDispatcherBase: StaticBehaviour, IAIDispacther
    {
        public override StaticType StaticType => StaticType.AIDispatcher;
        #region IStatic implementation
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
        }
        #endregion

        void Start()
        {
			StaticType.Connector.AddSubscriber(this);
        }
        /// <summary>
        /// The property is virtual, so subclasses may replace the stored count.
        /// </summary>
        public virtual int CurrentBots
        {
            get;
            set;
        }
        /// <summary>
        /// Nicks has no initializer, so it is null until assigned.
        /// </summary>
        public List<string> Nicks
        {
            get;
            set;
        }
        public void SpawnBots(Vector3 position, int count = -1)
        {
        }

        public void RemoveBot()
        {
        }

        public void SetBot(ColliderInfo bot, int team, Data data)
        {
        }

        public void SetOwner(int oldTeam, int newTeam, BOTS.AI bot)
        {

        }
    }
}
