/*
 * Runs a single-player match filled with AI units: neutral units drawn from a prebuilt pool and up
 * to botsCount team bots. ProfileLoaded loads the unit data and sets the neutral caps from a
 * stored performance value. GamePhase.Game calls StartGame, whose BotsCoroutine fills the pool,
 * places a first share of neutrals, creates the team bots with extra recruits, and then keeps
 * refilling neutrals toward the on-scene cap. Leaving play through Result or Respawn calls
 * EndGame, which measures device performance, stores it, rescales both caps and disables every
 * bot. The Base page destroys all bots and pooled units. SetBot, which both creation paths call,
 * adds the AI and counts each unit per team in a dictionary that SetOwner also updates.
 */
using CyreLor.ATTRIBUTES;
using CyreLor.BOTS;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Job run in parallel over the arrays, moving position[i] by point[i] scaled by deltaTime;
    /// both arrays need the same length.
    /// </summary>
    internal struct PointJob : IJobParallelFor
    {
        [ReadOnly]
        public NativeArray<Vector3> point;
        public NativeArray<Vector3> position;
        public float deltaTime;

        public void Execute(int i)
        {
            position[i] = position[i] + point[i] * deltaTime;
        }
    }

    public class AIDispatcherSingle : StaticBehaviour, IAIDispacther
    {
        /// <summary>
        /// Total neutral units prebuilt into the pool; current is recomputed from performance
        /// through GetPercent.
        /// </summary>
        [SerializeField] private Clamper maxNeutralsCount = new Clamper(500, 750, 1000);
        /// <summary>
        /// Cap on neutral units active in the scene at once, used by the refill loop; also rescaled
        /// from performance.
        /// </summary>
        [SerializeField] private Clamper maxNeutralsOnScene = new Clamper(175, 250, 330);
        [SerializeField] private int botsCount = 9;
        /// <summary>
        /// Seconds between refill checks once the opening setup is done.
        /// </summary>
        [SerializeField] private float timer = 0.025f;
        [SerializeField] private Transform poolParent;
        /// <summary>
        /// Reference values for RAM, CPU frequency and GPU memory as read from SystemInfo, plus an
        /// FPS target; each one counts as full performance.
        /// </summary>
        [SerializeField] private int referenceMemoryMax = 3 * 1024;
        [SerializeField] private int referenceFrequencyCPU = 2 * 1024;
        [SerializeField] private int referenceMemoryGPU = 1 * 1024;
        [SerializeField] private int referenceFPS = 40;
        [ReferenceSelector(ReferenceType.Resources)]
        [SerializeField] private string dataPerfomanceId = "resources.perfomance";
        [SerializeField] private Clamper agression = new Clamper(60, 80, 100);
        /// <summary>
        /// Neutral units SpawnBots creates when called with the default count.
        /// </summary>
        [SerializeField] private int killBonus = 10;
        [SerializeField] private List<string> nicks = new List<string>();
        [SerializeField] private string nicksJson = "";

        private bool started;
        private Transform rootNeutral;
        private Transform rootTeams;
        private DataUnitsCrowd dataUnits;
        private DataResource dataPerfomance;
        private int number;
        /// <summary>
        /// Chance that a bot of rank level 4 or more gets 10 extra recruits.
        /// </summary>
        private float bonusProbability = 0.07f;
        private float percentPerfomance = 0;

        /// <summary>
        /// Units per team, with -1 for neutrals. SetOwner indexes it directly, so both team keys
        /// must already exist.
        /// </summary>
        private Dictionary<int, int> teams = new Dictionary<int, int>() { { -1, 0 }, { 0, 0 }, { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 }, { 5, 0 }, { 6, 0 }, { 7, 0 }, { 8, 0 }, { 9, 0 } };
        private List<AI> bots = new List<AI>();
        private Coroutine botsCoroutine;
        private List<ColliderInfo> pool = new List<ColliderInfo>();

        private IGameManager gameManager;
        private IRankSystem rankSystem;
        private IDevelopmentInfo developmentInfo;

        public override StaticType StaticType => StaticType.AIDispatcher;

        public List<string> Nicks => nicks;

        /// <summary>
        /// This getter and the next two look the service up through StaticType on first use and
        /// keep it for later calls.
        /// </summary>
        protected IGameManager GameManager
        {
            get
            {
                if (gameManager == null)
                    gameManager = StaticType.GameManager.Instance<IGameManager>();
                return gameManager;
            }
        }
        protected IRankSystem RankSystem
        {
            get
            {
                if (rankSystem == null)
                    rankSystem = StaticType.RankSystem.Instance<IRankSystem>();
                return rankSystem;
            }
        }
        protected IDevelopmentInfo DevelopmentInfo
        {
            get
            {
                if (developmentInfo == null)
                    developmentInfo = StaticType.DevelopmentInfo.Instance<IDevelopmentInfo>();
                return developmentInfo;
            }
        }

        public int CurrentBots { get; set; }

        public void RemoveBot()
        {
        }

        void Start()
        {
            StaticType.UI.AddSubscriber(this);
        }

        /// <summary>
        /// Each ratio is measure over reference clamped to 0..1, and the result is the lowest. For
        /// example, RAM 2048/3072 = 0.67, CPU 2400/2048 gives 1, GPU 512/1024 = 0.5 and FPS 50/40
        /// gives 1, so performance is 0.5. dataPerfomance must already be loaded by ProfileLoaded.
        /// </summary>
        private void CalculatePerfomance()
        {
            int memory = SystemInfo.systemMemorySize;
            float memoryRelation = Mathf.Clamp01((float)memory / referenceMemoryMax);
            int frequency = SystemInfo.processorFrequency;
            float frequencyRelation = Mathf.Clamp01((float)frequency / referenceFrequencyCPU);
            int memoryGPU = SystemInfo.graphicsMemorySize;
            float memoryRelationGPU = Mathf.Clamp01((float)memoryGPU / referenceMemoryGPU);

            float fps = DevelopmentInfo.AvgFPS;
            float fpsRelation = Mathf.Clamp01((float)fps / referenceFPS);
            // Ends the FPS average that StartGame began, so the figure covers the match just
            // played.
            DevelopmentInfo.EndAVG();

            percentPerfomance = Mathf.Min(frequencyRelation, memoryRelation, memoryRelationGPU, fpsRelation);
            Debug.LogError("RAM: " + memory + " / " + referenceMemoryMax + " = " + memoryRelation);
            Debug.LogError("CPU: " + frequency + " / " + referenceFrequencyCPU + " = " + frequencyRelation);
            Debug.LogError("GPU: " + memoryGPU + " / " + referenceMemoryGPU + " = " + memoryRelationGPU);
            Debug.LogError("FPS: " + fps + " / " + referenceFPS + " = " + fpsRelation);
            dataPerfomance.Set(percentPerfomance);
            maxNeutralsCount.current = maxNeutralsCount.GetPercent(percentPerfomance);
            maxNeutralsOnScene.current = maxNeutralsOnScene.GetPercent(percentPerfomance);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            // The base class handles the message first; this switch adds only the dispatcher's own
            // reactions.
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.GamePhase:
                    GamePhase gamePhase = parameters.Get<GamePhase>(0);
                    if (gamePhase == GamePhase.Game)
                        StartGame();
                    else if (gamePhase == GamePhase.Result)
                        EndGame();
                    break;
                case Message.SetPage:
                    Page page = parameters.Get<Page>(0);
                    if (page == Page.Base)
                        DestroyBots();
                    else if (page == Page.Respawn)
                        EndGame();
                    break;
                case Message.ProfileLoaded:
                    // Both data sets must be loaded before a game starts, because BotsCoroutine
                    // and CalculatePerfomance use them.
                    dataUnits = ReferenceType.Units.GetDatas<DataUnitsCrowd>();
                    dataPerfomance = ReferenceType.Resources.GetData<DataResource>(dataPerfomanceId);
                    maxNeutralsCount.current = maxNeutralsCount.GetPercent((float)dataPerfomance.Value);
                    maxNeutralsOnScene.current = maxNeutralsOnScene.GetPercent((float)dataPerfomance.Value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes active bots and pooled units alike and empties both lists.
        /// </summary>
        private void DestroyBots()
        {
            foreach (AI ai in bots)
            {
                Destroy(ai.GameObject);
            }
            bots.Clear();
            foreach (ColliderInfo colliderInfo in pool)
            {
                Destroy(colliderInfo.gameObject);
            }
            pool.Clear();
        }

        private void StartGame()
        {
            started = true;
            // Stops an earlier BotsCoroutine so two refill loops cannot run together.
            if (botsCoroutine != null)
                StopCoroutine(botsCoroutine);
            teams = new Dictionary<int, int>() { { -1, 0 }, { 0, 0 }, { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 }, { 5, 0 }, { 6, 0 }, { 7, 0 }, { 8, 0 }, { 9, 0 } };
            DevelopmentInfo.StartAVG();
            // StartCoroutine runs the routine up to its first yield at once, so the pool fill and
            // the first neutral happen before number is reset below.
            botsCoroutine = StartCoroutine(BotsCoroutine());
            number = 0;
        }

        private void EndGame()
        {
            // Only the first call after StartGame measures and disables. Clearing started also
            // ends the refill loop at its next check and makes SpawnBots do nothing.
            if (!started)
                return;
            CalculatePerfomance();
            started = false;
            foreach (var bot in bots)
            {
                bot.Enabled = false;
                bot.PController.Enabled = false;
            }
        }

        public void SpawnBots(Vector3 position, int count = -1)
        {
            if (!started)
                return;
            // A count of -1 means killBonus units.
            if (count == -1)
                count = killBonus;
            for (int i = 0; i < count; i++)
            {
                ColliderInfo bot = InstantiateBot(-1, dataUnits.Neutral);
                bot.Spawned = true;
                // A random offset within radius 2, with the height forced back to the given y so
                // units stay on the same level.
                Vector3 botPosition = position + UnityEngine.Random.insideUnitSphere * 2;
                botPosition.y = position.y;
                bot.transform.position = botPosition;
            }
        }

        IEnumerator BotsCoroutine()
        {
            DataUnitCrowd dataUnitNeutral = dataUnits.Neutral;
            DataUnitCrowd dataUnitToUse = dataUnits.Current;
            // Pooled units get no AI here; SetBot runs only when GetBotFromPool takes them out.
            for (int i = 0; i < maxNeutralsCount.current; i++)
            {
                ColliderInfo bot = InstantiateBotToPool(-1, dataUnitNeutral);
                bot.transform.SetParent(poolParent);
                bot.Model.transform.SetParent(poolParent);
                pool.Add(bot);
            }
            // Starts with 10% of the on-scene cap, for example 25 of 250, one per frame.
            int neutrals = (int)(maxNeutralsOnScene.current * 0.1f);
            for (int i = 0; i < neutrals; i++)
            {
                GetBotFromPool(-1, dataUnitNeutral);
                yield return null;
            }
            List<DataUnitCrowd> inScene = new List<DataUnitCrowd>() { dataUnitNeutral, dataUnitToUse };
            List<int> rands = new List<int> { 50, 40, 10 };
            // With no nicks set in the inspector, they are read from the "nicks" array in
            // nicksJson.
            if (nicks == null || nicks.Count == 0)
            {
                List<object> list = JsonHelper.FromJSON(nicksJson).Extract<List<object>>("nicks");
                if (nicks == null)
                    nicks = new List<string>();
                foreach (var item in list)
                {
                    nicks.Add(item.ToString());
                }
            }

            for (int i = 0; i < botsCount; i++)
            {
                // Weighted pick over 0..100: 30 gives 30 - 50 < 0, so index 0; 70 gives 20 and
                // then -20, so index 1; 95 gives 45, 5 and -5, so index 2. Index 0 always uses
                // neutral data, and indexes 1 and 2 both pick randomly from inScene.
                int select = UnityEngine.Random.Range(0, 101);
                int rand = 0;
                for (int j = 0; j < rands.Count; j++)
                {
                    select -= rands[j];
                    if (select <= 0)
                    {
                        rand = j;
                        break;
                    }
                }
                // Team numbers start at 1, so the default 9 bots take teams 1 to 9.
                ColliderInfo bot = InstantiateBot(i + 1, rand == 0 ? dataUnitNeutral : dataUnits.GetRandom(inScene));
                bot.Player.Nick = nicks.RandomElement();
                // Waits a frame before looking for the Recruiter. If none is found, it polls
                // player.Recruiter each frame and stops waiting if the player dies.
                yield return null;
                Recruiter recruiter = bot.GetComponentInChildren<Recruiter>();
                PlayerCrowd player = bot.GetComponent<PlayerCrowd>();
                while (recruiter == null)
                {
                    recruiter = player.Recruiter;
                    if (player.IsDead)
                        break;
                    Debug.LogError("Waiting for recruiter!" + bot.name, bot);
                    yield return null;
                }
                if (recruiter != null && !player.IsDead)
                {
                    long levelBonus = 0;
                    // Adds the first reward amount of ranks 2 up to Level - 2; for Level 5 that is
                    // ranks 2 and 3.
                    for (int j = 2; j < bot.Player.Rank.Level - 1; j++)
                    {
                        IRank rank = RankSystem.GetRank(j);
                        if (rank.Rewards.Items.Count != 0)
                            levelBonus += (long)((ReferenceRewardUniversal)rank.Rewards.Items[0]).Amount;
                    }
                    // Each bonus recruit is a new neutral unit that the recruiter takes over at
                    // the pivot it returns, one per frame.
                    for (int j = 0; j < levelBonus; j++)
                    {
                        ColliderInfo newBot = InstantiateBot(-1, dataUnitNeutral);
                        Transform pivot = recruiter.SetMine(newBot, false);
                        newBot.transform.position = pivot.position;
                        yield return null;
                    }
                    if (bot.Player.Rank.Level >= 4 && UnityEngine.Random.Range(0f, 1f) < bonusProbability)
                    {
                        for (int j = 0; j < 10; j++)
                        {
                            ColliderInfo newBot = InstantiateBot(-1, dataUnitNeutral);
                            Transform pivot = recruiter.SetMine(newBot, false);
                            newBot.transform.position = pivot.position;
                            yield return null;
                        }
                    }
                }
            }

            // Refill loop: it runs until the game ends or the pool is empty, checking every timer
            // seconds.
            while (started && pool.Count > 0)
            {
                yield return new WaitForSeconds(timer);
                int count;
                // Does nothing this tick while neutrals already reach the cap.
                if (teams.TryGetValue(-1, out count) && count >= maxNeutralsOnScene.current)
                    continue;
                // Adds 10% of the gap, at least 1: cap 250 with 200 present gives 5, and a gap of
                // 5 gives 1. This local shadows the bots field.
                int bots = Mathf.Max((int)((maxNeutralsOnScene.current - count) * 0.1f), 1);
                for (int i = 0; i < bots; i++)
                {
                    GetBotFromPool(-1, dataUnitNeutral);
                    yield return null;
                }
            }
        }

        public void SetBot(ColliderInfo bot, int team, Data data)
        {
            DataUnitCrowd dataUnit = (DataUnitCrowd)data;
            // The layer name depends on the team, "Neutral" for -1 or "Player_" plus the team
            // number.
            string layer = team == -1 ? "Neutral" : "Player_" + team;
            bot.gameObject.layer = LayerMask.NameToLayer(layer);
            
            IUnitController controller = GameManager.PrepareToBattle(bot.gameObject, dataUnit.ReferenceId, false, team);
            AIGangs ai = new AIGangs(bot.gameObject);
            controller.AI = ai;
            ai.AgressionCount = (int)agression.RandomValue();
            // Neutrals get attack distance 3 and team bots 7.
            ai.AttackDistance = team == -1 ? 3 : 7;
            ai.Neutral = team == -1;
            ai.Spawns = RespawnController.GetNear(-1, bot.transform.position, 30, 3);
            ai.AddAction(AIStatus.Calmness, ActionsFactory.CreateSearch(false, 0.01F, ai));

            if (team != -1)
            {
                ai.Main = true;
                // Lower-ranked team bots get more aggression and a longer search: level 3 or below
                // gives x3 and distance 70, levels 4 to 6 give x2 and distance 40, and higher
                // levels keep the base values.
                if (bot.Player.Rank.Level <= 3)
                {
                    ai.AgressionCount *= 3;
                    ai.SearchDistance = 70;
                }
                else if (bot.Player.Rank.Level <= 6)
                {
                    ai.AgressionCount *= 2;
                    ai.SearchDistance = 40;
                }
            }

            // Teams missing from the initial dictionary are added, so bots past team 9 are still
            // counted.
            if (!teams.ContainsKey(team))
                teams.Add(team, 0);
            teams[team]++;

            bots.Add(ai);

            // "Unit(Clone)" becomes "Bot[Unit]". Team bots also get their team, sequence number,
            // aggression and spawn count in the name.
            string name = "Bot[" + bot.gameObject.name.Replace("(Clone)", "]");
            if (team != -1)
                name += $"; Team: {team}; Number: {number}; Agression:{ai.AgressionCount}; Spawns: {ai.Spawns.Count}";
            bot.gameObject.name = name;
            bot.Init();
            number++;
        }

        private ColliderInfo InstantiateBotToPool(int team, DataUnitCrowd dataUnit)
        {
            var prefabPath = dataUnit.Reference.Prefab;
            ColliderInfo bot = Instantiate(ResourcesLoader.Load<ColliderInfo>(prefabPath));
            // A neutral-type unit placed on a real team gets that team's material; otherwise the
            // unit's own material is used.
            bot.Customizer.SetData(dataUnit, dataUnit.Reference.IsNeutral && team != -1 ? GameManager.GetMaterial(team) : dataUnit.Reference.Material);
            Transform spawn = this.RespawnController.GetPoint(-1, team == -1 ? 2 : 50);
            bot.transform.position = spawn.position;
            bot.transform.rotation = spawn.rotation;
            return bot;
        }

        /// <summary>
        /// Takes the oldest pooled unit, or returns null once the pool is empty. Its Model was
        /// reparented on its own, so it is detached on its own too.
        /// </summary>
        private ColliderInfo GetBotFromPool(int team, DataUnitCrowd dataUnit)
        {
            if (pool.Count == 0)
                return null;
            ColliderInfo result = pool[0];
            pool.RemoveAt(0);
            result.transform.SetParent(null);
            result.Model.transform.SetParent(null);
            SetBot(result, team, dataUnit);
            return result;
        }

        private ColliderInfo InstantiateBot(int team, DataUnitCrowd dataUnit)
        {
            ColliderInfo bot = InstantiateBotToPool(team, dataUnit);
            SetBot(bot, team, dataUnit);
            return bot;
        }

        /// <summary>
        /// Moves one unit from oldTeam's count to newTeam's; both keys must exist.
        /// </summary>
        public void SetOwner(int oldTeam, int newTeam, AI bot)
        {
            teams[oldTeam] -= 1;
            teams[newTeam] += 1;
        }
    }
}
