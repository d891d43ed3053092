/*
 * Represents one crowd leader, local or bot-controlled, holding its recruited AI followers and
 * keeping crowd size, zoom, crown, stats and timed bonuses in step with them. Add and Remove
 * change the follower list, refresh zoom and crown, and raise change callbacks, while SetDead
 * hands every follower back to neutral. Start resolves the leader's components, registers with the
 * game manager, loads persistent counters for the local player and grants a spawn shield. Timed
 * bonuses are TimeBonusLogic objects kept per key and restarted by StartBonus, and they call back
 * into SetSpeed, SetRadius, SetCountRecruit and EndBonus. Final writes the local player's results
 * to counters and analytics.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using CyreLor.BOTS;
using CyreLor.CROWD;
using CyreLor.UI;
using DG.Tweening;
using UnityEngine;

namespace CyreLor
{
    public class PlayerCrowd : MonoBehaviourBase, IPlayer
    {
        /// <summary>
        /// Holds followers only; the leader is not in this list, which is why Count adds one.
        /// </summary>
        List<AI> controllers = new List<AI>();
        /// <summary>
        /// Sets how many bots each non-stolen, non-spawned recruit is worth; Add spawns
        /// countRecruit - 1 extra bots.
        /// </summary>
        int countRecruit = 1;
        Clamper zoomConstraints = new Clamper(1, 1, 200);
        string nick = ""; 
        /// <summary>
        /// Per-session counters keyed by name, copied into the finish analytics event and into the
        /// reward.
        /// </summary>
        Dictionary<string, double> stats = new Dictionary<string, double>();

        IUnitController controller;

        DataUnitCrowd neutral;

        Clamper speed;

        Recruiter recruiter;

        Color color;
        ColliderInfo colliderInfo;

        IGameManager gameManager;

        DataLong dataMaxCount;
        DataLong dataPeoplesBonus;
        DataLong dataKillsSessionCount;
        DataLong dataKillsCount;

        GameObject direction;

        GameObject effectBonus;
        GameObject rootBonusEffect;

        DataLong dataKillsTournamentCount;
        DataLong dataWinsTournamentCount;
        DataLong dataRecruitsTournamentCount;
        DataLong dataBonuses;
        DataLong dataStatuettes;
        DataLong dataCars;

        bool BigStart { get; set; }

        Dictionary<string, TimeBonusLogic> bonuses = new Dictionary<string, TimeBonusLogic>();
        Dictionary<string, Transform> bonusEffects = new Dictionary<string, Transform>();

        /// <summary>
        /// Stays -1 until Position is assigned; while it is zero or below, the getter falls back to
        /// the game manager.
        /// </summary>
        int position = -1;

        public bool IsMine { get; set; }
        public ColliderInfo ColliderInfo => colliderInfo;

        public Clamper Speed
        {
            get
            {
                if (speed == null)
                {
                    speed = Controller.SettingsContainer.GetSetting(SettingName.Speed);
                }

                return speed;
            }
        }

        public Recruiter Recruiter
        {
            get
            {
                if (recruiter == null)
                {
                    recruiter = GetComponentInChildren<Recruiter>();
                }

                return recruiter;
            }
        }

        IRank rank;

        public IRank Rank
        {
            get
            {
                // Cached on first read, so a bot keeps the same random rank for its lifetime.
                if(rank == null)
                {
                    if (IsMine)
                    {
                        rank = StaticType.RankSystem.Instance<IRankSystem>().Current;
                    }
                    else
                    {
                        // Bots get a rank for the experience value scaled by a random factor
                        // between 0.75 and 1.75, e.g. 1000 experience gives a rank for somewhere
                        // from 750 to 1750.
                        var data = ReferenceType.Resources.GetData<DataResource>("resources.experience");
                        rank = StaticType.RankSystem.Instance<IRankSystem>().GetRank(UnityEngine.Random.Range(0.75f, 1.75f) * data.Value);
                    }
                }

                return rank;
            }
        }

        protected IAIDispacther aiDispacther;

        protected IAIDispacther AIDispacther
        {
            get
            {
                if (aiDispacther == null)
                {
                    aiDispacther = StaticType.AIDispatcher.Instance<IAIDispacther>();
                }

                return aiDispacther;
            }
        }

        public void SetStat(string key, double value)
        {
            stats[key] = value;
        }

        public void IncrementStat(string key, double value)
        {
            // A missing key counts as zero, so the first increment of 1 stores 1.
            double h = 0;
            stats.TryGetValue(key, out h);

            h += value;

            stats[key] = h;
        }

        public void Final(bool timeout = false)
        {
            if(IsMine)
            {
                // Only a new record size overwrites the stored maximum.
                if (dataMaxCount.Value < Count)
                {
                    dataMaxCount.Set(Count);
                }

                // Session kills are added to both the lifetime and the tournament kill totals.
                dataKillsCount.Increment(dataKillsSessionCount.Value);

                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters["finish_reason"] = timeout ? "timeout" : "death";
                parameters["player_result"] = Count;
                // Uses the raw field, so this is -1 unless Position was assigned during the run.
                parameters["player_place"] = position;
                parameters["kills"] = dataKillsSessionCount.Value;
                parameters["big_start"] = BigStart;

                parameters["skin_name"] = ReferenceType.Units.GetDatas<DataUnitsCrowd>().Current.ReferenceId;

                parameters["experience"] = RewardPlace.GetAmount(Payer);
                parameters["reward"] = Reward.GetAmount(Payer);

                foreach (var pair in stats)
                {
                    parameters["stat_" + pair.Key] = pair.Value;
                }

                dataKillsTournamentCount.Increment(dataKillsSessionCount.Value);

                double value = 0;

                // Each stat is added to its persistent counter only if it was recorded this
                // session, truncated to long.
                if (stats.TryGetValue("recruit", out value))
                {
                    dataRecruitsTournamentCount.Increment((long)value);
                }

                // The tournament win counter also reads the raw field, so a computed first place
                // that was never assigned does not count.
                if (position == 1)
                {
                    dataWinsTournamentCount.Increment(1);
                }

                if (stats.TryGetValue("statuette", out value))
                {
                    dataStatuettes.Increment((long)value);
                }

                if (stats.TryGetValue("bonus", out value))
                {
                    dataBonuses.Increment((long)value);
                }

                if (stats.TryGetValue("car", out value))
                {
                    dataCars.Increment((long)value);
                }


                Analytics.SendEvent("player_run_finish", parameters);
            }
        }

        public int Position
        {
            get
            {
                // For example, if the game manager reports 0 for this player, Position is 1.
                if(position <= 0)
                {
                    return gameManager.GetPosition(this) + 1;
                }

                return position;
            }
            set
            {
                position = value;
            }
        }

        public Transform Root { get; set; }
        public System.Action OnChange { get; set; }
        public System.Action OnChangeCollection { get; set; }
        public Color Color => color;
        /// <summary>
        /// Leader plus followers, e.g. four followers give a Count of 5.
        /// </summary>
        public int Count => controllers.Count + 1;
        public bool Inited { get; set; }
        public bool Shield { get; set; }
        public bool IsDead { get; set; }

        AI ai;

        public AI AI
        {
            get
            {
                if(ai == null)
                {
                    ai = GetComponent<AI>();
                }

                return ai;
            }
        }

        public IUnitController Controller
        {
            get
            {
                if(controller == null)
                {
                    controller = GetComponent<IUnitController>();
                }

                return controller;
            }
        }

        public int Team => Controller.Team;
        public string Nick { get => nick; set => nick = value; }
        public ReferenceRewardPlace RewardPlace
        {
            get
            {
                // A dead player is looked up with place -1 instead of its standing.
                var rewardsPlace = IsDead ? -1 : Position;

                var r = ReferenceType.RewardsPlace.GetRefs<ReferenceRewardsPlaceContainer>()
                    .GetRef<ReferenceRewardPlaceContainer>("rewards.place.session").Rewards.GetByPlace(rewardsPlace);

                return r;
            }
        }

        ReferenceRewardStats reward;

        public ReferenceRewardStats Reward
        {
            get
            {
                if(reward == null)
                {
                    // Built once from a clone of the shared reward reference, so the stats
                    // dictionary is attached to this copy only. The place stat is 10 minus
                    // Position, e.g. third place stores 7.
                    reward = ReferenceType.Rewards.GetRef<ReferenceRewardStats>("rewards.result").Clone();
                    SetStat("place", 10 - Position);
                    reward.SetDictionary(stats);
                }

                return reward;
            }
        }

        public void Add(AI ai, bool steal)
        {
            // Stolen followers and units that were spawned rather than recruited never trigger
            // extra spawns; with countRecruit 2 the loop runs once and spawns one extra bot.
            if (!steal && !ai.ColliderInfo.Spawned)
            {
                for (int i = 1; i < countRecruit; i++)
                {
                    AIDispacther.SpawnBots(ai.ColliderInfo.transform.position, 1);
                }
            }

            controllers.Add(ai);

            SendZoom();

            OnChange?.Invoke();
            OnChangeCollection?.Invoke();

            if (steal)
            {
                IncrementStat("steal", 1);
            }
            else
            {
                // Recruit stores the current crowd size rather than a running total.
                SetStat("recruit", Count);
            }
        }

        public void Remove(AI ai)
        {
            // OnChangeCollection is raised only by Add, not here.
            controllers.Remove(ai);

            SendZoom();

            if(Recruiter != null)
            {
                // The follower's target is also dropped from the recruiter when one exists.
                Recruiter.Remove(ai.MainTarget);
            }

            OnChange?.Invoke();
        }

        void SendZoom()
        {
            // Pushes the new size into the zoom clamp; the local player's UI is told to zoom only
            // at multiples of 10, e.g. sizes 10, 20 and 30.
            zoomConstraints.Set(Count);

            if (IsMine && Count % 10 == 0)
            {
                UI.Reaction(Message.Zoom, zoomConstraints.Percent);
            }

            // The crown shows only while this leader holds first place, so every size change
            // rechecks it.
            colliderInfo.Customizer.EnableCrown(Position == 1);
        }

        public void SetDead(PlayerCrowd performer)
        {
            // Guards against a second death, so followers are not neutralized twice and the dead
            // suffix is not appended again.
            if (IsDead)
            {
                return;
            }

            IsDead = true;

            name += " (Dead)";

            foreach (var ai in controllers)
            {
                SetNeutral(ai);
            }

            // Clearing the list drops Count back to 1 before the zoom and crown refresh.
            controllers.Clear();

            SendZoom();

            OnChange?.Invoke();

            Recruiter.gameObject.SetActive(false);

            StaticType.UI.Reaction(Message.Disconnected, Team);

            if (IsMine)
            {
                // Only the local player is sent to the respawn page, with the performer passed
                // along.
                StaticType.UI.Reaction(Message.RequestPage, Page.Respawn, this, performer);
            }
        }

        public void SetNeutral(AI controller)
        {
            if(neutral == null)
            {
                // The neutral unit data is fetched once and reused for every follower released
                // later.
                neutral = ReferenceType.Units.GetDatas<DataUnitsCrowd>().Neutral;
            }
            
            // Detaches the follower: it gets no owner, no queued actions, a neutral skin and no
            // recruiter, and both the attacker and the unit object move to the Neutral layer.
            controller.Owner = null;
            controller.ClearActions();

            controller.ColliderInfo.Customizer.SetData(neutral, neutral.Reference.Material);
            controller.ColliderInfo.Attacker.Recruiter = null;

            controller.ColliderInfo.Attacker.gameObject.layer = LayerMask.NameToLayer("Neutral");
            controller.GameObject.layer = LayerMask.NameToLayer("Neutral");
        }

        IEnumerator Checker()
        {
            while(true)
            {
                yield return new WaitForSeconds(3);
            }
        }

        void Start()
        {
            // ColliderInfo must sit on the same object; reading Model below creates the unit model
            // if needed.
            colliderInfo = GetComponent<ColliderInfo>();

            Root = new GameObject("UI_Point").transform;
            Root.SetParent(colliderInfo.Model.transform, false);
            // Anchor placed four units above the model and exposed through Root.
            Root.localPosition = Vector3.up * 4f;

            StartCoroutine(Checker());

            color = StaticType.GameManager.Instance<IGameManager>().GetColor(Team);

            IsMine = Controller.IsMine;

            if (IsMine)
            {
                dataMaxCount = ReferenceType.Longs.GetData<DataLong>("longs.peoples.max");
                dataPeoplesBonus = ReferenceType.Longs.GetData<DataLong>("longs.peoples.bonus");

                var n = ReferenceType.Strings.GetData<DataString>("strings.login").Value;

                // Any login containing Player is shown as Player_0; other logins are used as they
                // are.
                nick = n.Contains("Player") ? "Player_0" : n;

                // A positive stored people bonus marks this run as a big start in the finish
                // analytics.
                BigStart = dataPeoplesBonus.Value > 0;
            }

            StaticType.UI.Reaction(Message.Connected, this);

            gameManager = StaticType.GameManager.Instance<IGameManager>();
            gameManager.AddPlayer(gameObject);

            if (IsMine)
            {
                dataKillsTournamentCount = ReferenceType.Longs.GetData<DataLong>("longs.kills.tournament");
                dataWinsTournamentCount = ReferenceType.Longs.GetData<DataLong>("longs.wins.tournament");
                dataRecruitsTournamentCount = ReferenceType.Longs.GetData<DataLong>("longs.recruits.tournament");
                dataKillsCount = ReferenceType.Longs.GetData<DataLong>("longs.kills");

                dataKillsSessionCount = ReferenceType.Longs.GetData<DataLong>("longs.kills.session");
                // Session kills restart at zero for every run of the local player.
                dataKillsSessionCount.Set(0);

                dataBonuses = ReferenceType.Longs.GetData<DataLong>("longs.bonuses.all");
                dataStatuettes = ReferenceType.Longs.GetData<DataLong>("longs.statuette.all");
                dataCars = ReferenceType.Longs.GetData<DataLong>("longs.crash.cars");
            }

            effectBonus = colliderInfo.Model.transform.Find("BonusEffect").gameObject;
            rootBonusEffect = colliderInfo.Model.transform.Find("VFX").gameObject;

            // Every leader starts with a shield bonus whose duration argument is 10; this also
            // counts once toward the bonus stat.
            StartBonus("shield", 10f, StaticType.ResourcesLoader.Instance<IResourcesLoader>().Load<Sprite>("UI/Icons/Bonuses/bonuses.shield.icon"), -1);

            colliderInfo.Model.transform.localScale = Vector3.one * 1.1f;

            Inited = true;
        }

        void OnDestroy()
        {
            StaticType.UI.Reaction(Message.Disconnected, Team);

            gameManager.RemovePlayer(gameObject);

            // Stops every bonus coroutine so none keeps running against this destroyed player.
            foreach(var pair in bonuses)
            {
                pair.Value.Stop(colliderInfo);
            }
        }

        public void SetSpeed(float speed)
        {
            // The leader and every current follower get the same speed; followers added later are
            // not updated here.
            controller.Speed = speed;

            foreach (var ai in controllers)
            {
                ai.PController.Speed = speed;
            }
        }

        public void SetRadius(float radius)
        {
            Recruiter.Collider.radius = radius;
        }

        public void SetCountRecruit(int count)
        {
            countRecruit = count;
        }

        public void StartBonus(string bonus, params object[] parameters)
        {
            TimeBonusLogic logic = null;

            // Bonus logic objects are created once per key and reused on later pickups of the same
            // bonus.
            if(!bonuses.TryGetValue(bonus, out logic))
            {
                switch(bonus)
                {
                    case "speed":
                        logic = new TimeBonusSpeed();
                        break;

                    case "radius":
                        logic = new TimeBonusRadius();
                        break;

                    case "x2":
                        logic = new TimeBonusX2();
                        break;

                    case "magnet":
                        logic = new TimeBonusMagnet();
                        break;

                    case "shield":
                        logic = new TimeBonusShield();
                        break;
                }

                logic.Sprite = parameters.Get<Sprite>(0);

                bonuses[bonus] = logic;
            }

            // Stopping before starting restarts the countdown from the full duration instead of
            // running two timers for one bonus.
            logic.Stop(colliderInfo);
            logic.Start(colliderInfo, parameters);

            var effectId = parameters.Get<int>(0);

            if(effectId != -1)
            {
                Transform t = null;

                // The visual effect for a bonus key is spawned once under the VFX root and only
                // reactivated afterwards.
                if(!bonusEffects.TryGetValue(bonus, out t))
                {
                    t = StaticType.Effects.Instance<IEffects>().Play(effectId, Vector3.zero, Quaternion.identity);
                    t.SetParent(rootBonusEffect.transform);
                    t.localPosition = Vector3.zero;
                    t.localRotation = Quaternion.identity;
                    bonusEffects[bonus] = t;
                }

                t.gameObject.SetActive(true);
            }
            
            IncrementStat("bonus", 1);

            if(effectBonus != null)
            {
                effectBonus.SetActive(true);
            }

            if(IsMine)
            {
                // Only the local player's UI is informed, and it receives the logic object itself.
                StaticType.UI.Reaction(Message.BattleInformation, logic);
            }
        }

        public void EndBonus(string type)
        {
            Transform t = null;
            if(bonusEffects.TryGetValue(type, out t))
            {
                t.gameObject.SetActive(false);
            }

            // The shared bonus effect stays on while any bonus is still active. TimeBonusLogic.End
            // clears its own Active flag before calling here, so the ending bonus is not counted.
            foreach(var pair in bonuses)
            {
                if(pair.Value.Active)
                {
                    return;
                }
            }

            if(effectBonus != null)
            {
                effectBonus.SetActive(false);
            }
        }
    }
}
