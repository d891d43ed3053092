/*
 * Adds bots to a networked match and then hands them to the connector for spawning, driven by
 * messages from the four sources it subscribes to in Start. A JoinRoom message starts Timer, which
 * waits and then adds bots in batches up to a cap. A PrepareToStartBattle network event adds one
 * batch and stops that timer. LevelLoaded starts Spawn, which counts the announced bots back down
 * with one SpawnWithTeam call every 3 seconds. The instance registers itself in StaticContainer in
 * Awake and clears that entry in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class AIDispacther : MonoBehaviour, IAIDispacther
    {
        /// <summary>
        /// Seconds Timer waits after JoinRoom before it adds the first batch.
        /// </summary>
        [SerializeField] private int timeToInstantiation = 10;
        [SerializeField] private int maxBots = 9;
        /// <summary>
        /// Seconds Timer waits between batches.
        /// </summary>
        [SerializeField] private int instantiationDelay = 10;
        /// <summary>
        /// Raised by AddBot; Spawn and RemoveBot lower it, so it counts bots announced but not yet
        /// spawned.
        /// </summary>
        [SerializeField] private int currentBots = 0;
        private Coroutine timerRoutine;
        private Coroutine spawnRoutine;

        public void SetBot(ColliderInfo bot, int team, Data data)
        {
        }

        public int CurrentBots => currentBots;

        private List<ISubscriber> subscribers;
        public List<ISubscriber> Subscribers
        {
            get
            {
                if (subscribers == null) subscribers = new List<ISubscriber>();
                return subscribers;
            }
        }

        /// <summary>
        /// A null subscriber is logged and skipped, and one already in the list is not added twice,
        /// so Event reaches each subscriber once.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscriber == null)
            {
                Debug.LogErrorFormat("Subscriber is null! {0}", Description);
                return;
            }
            if (Subscribers.Contains(subscriber)) return;
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            Subscribers.Remove(subscriber);
        }

        /// <summary>
        /// Calls each subscriber in list order with the same message and arguments.
        /// </summary>
        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        public string Description
        {
            get { return "[AIDispacther] " + name; }
            // Reading adds the class prefix, while writing renames the GameObject itself.
            set { name = value; }
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.NetMessageReceive:
                    NetEvent netEvent = parameters.Get<NetEvent>(0);
                    if (netEvent == NetEvent.PrepareToStartBattle)
                    {
                        int playersCount = parameters.Get<int>(0);
                        if (playersCount <= 10)
                        {
                            // Number of free slots, MaxPlayersCount minus PlayersCount.
                            int botsToCreate = StaticType.Connector.Instance<IConnector>().MaxPlayersCount - StaticType.Connector.Instance<IConnector>().PlayersCount;
                            // With more than 3 free slots the divisor is always 3, so 8 free slots
                            // give 8 / 3 = 2 bots.
                            if (playersCount > 1 && botsToCreate > 3)
                                botsToCreate /= Mathf.Min(3, botsToCreate);
                            for (int i = 0; i < botsToCreate; i++)
                            {
                                AddBot();
                            }
                        }
                        // Stopping the timer here means no more batches are added after the battle
                        // is prepared.
                        if (timerRoutine != null)
                            StopCoroutine(timerRoutine);
                    }
                    break;
                case Message.LevelLoaded:
                    // The routine field is not cleared when Spawn ends, so only the first
                    // LevelLoaded starts spawning.
                    if (spawnRoutine == null)
                        spawnRoutine = StartCoroutine(Spawn());
                    break;
                case Message.JoinRoom:
                    timerRoutine = StartCoroutine(Timer(timeToInstantiation));
                    break;
            }
        }

        public bool IsEmpty => false;

        public StaticType StaticType => StaticType.AIDispatcher;

        public virtual List<string> Nicks { get; set; }

        public void SaveInstance()
        {
            StaticContainer.Set(StaticType, this);
        }

        public void DeleteInstance()
        {
            StaticContainer.Set(StaticType, null);
        }

        /// <summary>
        /// Registering in Awake makes the instance reachable before any Start runs and subscribes.
        /// </summary>
        void Awake()
        {
            SaveInstance();
        }

        /// <summary>
        /// Undoes Awake and Start: clears the registry entry and leaves the same four sources it
        /// joined.
        /// </summary>
        private void OnDestroy()
        {
            DeleteInstance();
            StaticType.UI.RemoveSubscriber(this);
            StaticType.Connector.RemoveSubscriber(this);
            StaticType.NetEventsDispatcher.RemoveSubscriber(this);
            StaticType.SceneManager.RemoveSubscriber(this);
        }

        private void Start()
        {
            StaticType.Connector.AddSubscriber(this);
            StaticType.NetEventsDispatcher.AddSubscriber(this);
            StaticType.UI.AddSubscriber(this);
            StaticType.SceneManager.AddSubscriber(this);
        }

        public void SpawnBots(Vector3 position, int count = -1)
        {

        }

        IEnumerator Spawn()
        {
            // Spawns one bot per announced count, 3 seconds apart, until the count reaches zero.
            while (currentBots > 0)
            {
                StaticType.Connector.Instance<IConnector>().SpawnWithTeam(true, "");
                currentBots--;
                Debug.LogWarningFormat("Bot Instantiated: bot_{0}", currentBots);
                yield return new WaitForSeconds(3f);
            }
        }
        IEnumerator Timer(float timeToInstantiate)
        {
            yield return new WaitForSeconds(timeToInstantiate);
            // The cap is the smaller of maxBots and the room size, for example min(9, 10) = 9.
            while (currentBots < Mathf.Min(maxBots, StaticType.Connector.Instance<IConnector>().MaxPlayersCount))
            {
                int botsToCreate = StaticType.Connector.Instance<IConnector>().MaxPlayersCount - StaticType.Connector.Instance<IConnector>().PlayersCount;
                // Integer division: 8 free slots give 1 bot per batch, and fewer than 5 give none.
                botsToCreate /= 5;
                for (int i = 0; i < botsToCreate && currentBots < Mathf.Min(maxBots, StaticType.Connector.Instance<IConnector>().MaxPlayersCount); i++)
                {
                    AddBot();
                }
                yield return new WaitForSeconds(instantiationDelay);
            }
        }

        public void RemoveBot()
        {
            currentBots--;
        }

        public void SetOwner(int oldTeam, int newTeam, BOTS.AI bot)
        {
        }

        void AddBot()
        {
            // The ID uses the count before it is raised, so from 0 the first bot is "bot_0" and is
            // sent to the UI with 8001.
            string playerID = "bot_" + currentBots;
            Debug.LogWarningFormat("Bot Connected: {0}", playerID);
            currentBots++;
            StaticType.UI.Reaction(Message.Connected, playerID, 8000 + currentBots);
            StaticType.Connector.Instance<IConnector>().CheckOnStart();
        }
    }
}
