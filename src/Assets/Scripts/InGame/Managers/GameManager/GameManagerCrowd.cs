/*
 * Runs a crowd-gathering game mode. When the profile loads, it binds to saved data: units,
 * effects, session and people counts, the offer purchase, ad counters and tops. It then reacts to
 * UI messages by building a squad, which is one leader plus dataPeoples + dataPeoplesBonus
 * followers laid out in a grid, and attaching the permanent effect to the leader. ToBattle turns
 * the leader into the player-controlled unit and the followers into neutral bots owned by the
 * leader's recruiter, then starts the round timer, gift spawning and bonus spawning coroutines.
 * When the timer runs out, it ranks players, loads them into every top and requests the result
 * page. Throughout, currentGameObjects is shared state whose index 0 is the leader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyreLor.ATTRIBUTES;
using UnityEngine;

namespace CyreLor
{

    public class GameManagerCrowd : GameManager, IGameManager
    {

        #region ATTRIBUTES
        /// <summary>
        /// Radius of the action sphere given to team units in PrepareToBattle.
        /// </summary>
        [SerializeField] private float actionRadius = 8f;
        [SerializeField] private Transform unitRoot;
        [SerializeField] private Material[] materials;
        /// <summary>
        /// Round length in seconds, passed to Timer when a battle starts.
        /// </summary>
        [SerializeField] private int timer = 120;
        /// <summary>
        /// Copied onto the controller only for units whose team is not -1.
        /// </summary>
        [SerializeField] private bool canStop;
        [SerializeField] private float bonusesTimer = 10f;
        /// <summary>
        /// Range passed to RandomValue to decide how many bonuses one spawn tick adds.
        /// </summary>
        [SerializeField] private Clamper bonusesRandom = new(1f, 3f);
        /// <summary>
        /// Checked once per tick before the batch is spawned, so a single batch can push
        /// bonusesOnScene above this cap.
        /// </summary>
        [SerializeField] private int bonusesMax = 20;
        /// <summary>
        /// Its random value is truncated to int to give the number of gifts spawned per battle.
        /// </summary>
        [SerializeField] private Clamper giftsCount = new(3f, 8f, 8f);
        [SerializeField] private List<string> dataLongsUnitsUnlock;
        /// <summary>
        /// Gift candidates; CreateGifts uses only entries whose unit is not yet available to the
        /// payer.
        /// </summary>
        [SerializeField] private List<DataUnitGift> dataUnitGifts;
        [SerializeField] private List<GameObject> bonuses;
        /// <summary>
        /// Indexed by team in GetEffect; entry 0 serves negative teams and out-of-range teams.
        /// </summary>
        [SerializeField, EffectSelector] private int[] effects;
        /// <summary>
        /// Countdown sounds: entry time-1 is used for the last three seconds and entry 3 for the
        /// 60/30/10 marks, with the last entry as fallback when the array is too short.
        /// </summary>
        [SerializeField, SoundMixerSelector()] private int[] timeSounds;
        [SerializeField] private Color[] colors;
        /// <summary>
        /// Index 0 is the leader and the rest are followers; DrawEffect, the Base/shop page
        /// handling and StartBattle read index 0, so the list must not be empty when those run.
        /// </summary>
        [SerializeField] private List<GameObject> currentGameObjects = new();
        
        [SerializeField] private ReferencePriceAds priceBattleCompleteAds;
        [SerializeField] private string dataOfferPurchaseId = "zalrarel.citygangs.offers.ironman";
        [SerializeField] private string dataResourceResultCloseCountId = "resources.resultCloseCount";
        [SerializeField] private string dataLongAdsOnEndBattleId = "longs.adsonendbattle";
        [SerializeField] private string dataPurchaseRemoveAdsId = "zalrarel.citygangs.removeads";
        [SerializeField] private string getFreeADSDateTimeId = "zalrarel.citygangs.removeadsDate";
        [SerializeField] private string dataWinDailyId = "longs.wins.daily";
        [SerializeField] private string dataWinsId = "longs.wins";
        #endregion

        /// <summary>
        /// Pooled permanent particle parented to the leader; currentEffectId records which pool it
        /// must go back to, and -1 means none has been set yet.
        /// </summary>
        private Transform currentEffect;
        private int currentEffectId = -1;
        
        private DataLong dataWinsDaily;
        private DataLong dataWins;

        /// <summary>
        /// Unit data the squad was built from; EndGame clears it so the next SetCurrent rebuilds
        /// instead of returning early.
        /// </summary>
        private DataUnitCrowd current;
        private DataUnitsCrowd dataUnits;
        private Coroutine timerCoroutine;
        private Coroutine giftsCoroutine;
        private DataLong dataSession;

        /// <summary>
        /// Created lazily by CreateGifts and destroyed when the Base page is shown.
        /// </summary>
        private List<UnitGift> gifts;
        private DataLong dataDaily;
        private DataPurchase dataOfferPurchase;
        private DataLong dataPeoples;
        private DataLong dataPeoplesBonus;
        /// <summary>
        /// Filled through AddPlayer/RemovePlayer; GetPlayers sorts this list in place.
        /// </summary>
        private List<PlayerCrowd> players = new();
        /// <summary>
        /// Spawned bonuses; the cap check and GetNearBonus both rely on RemoveBonus keeping it
        /// current.
        /// </summary>
        private List<GameObject> bonusesOnScene = new();
        private DataResource dataTimeDaily;
        private DataResource dataResourceResultCloseCount;
        private DataLong dataLongAdsOnEndBattle;
        private DataLong lastADSShowDate;
        private DataTops dataTops;
        private DataEffectsCrowd dataEffects;
        protected IAIDispacther aiDispacther;
        /// <summary>
        /// Resolves the dispatcher on first use and caches it in aiDispacther.
        /// </summary>
        protected IAIDispacther AIDispacther => aiDispacther ?? (aiDispacther = Instance<IAIDispacther>(StaticType.AIDispatcher));
        private Coroutine bonusesCoroutine;

        /// <summary>
        /// Dispatches manager messages after the base handling, switching on the message type and
        /// its first parameter.
        /// </summary>
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            switch (message)
            {
                case Message.ProfileLoaded:
                    // Fetches every profile-backed object and hooks change events: a unit change
                    // or bonus-people change rebuilds the squad, and a session change can refresh
                    // the offer sale.
                    lastADSShowDate = GetData<DataLong>(ReferenceType.Longs, getFreeADSDateTimeId);
                    dataEffects = GetDatas<DataEffectsCrowd>(ReferenceType.Effects);
                    dataUnits = GetDatas<DataUnitsCrowd>(ReferenceType.Units);
                    dataUnits.OnChangedCollection += UpdateUnit;
                    dataSession = GetData<DataLong>(ReferenceType.Longs, "longs.sessions");
                    dataSession.OnChangedItem += UpdateSessions;
                    dataPeoples = GetData<DataLong>(ReferenceType.Longs, "longs.peoples");
                    dataPeoplesBonus = GetData<DataLong>(ReferenceType.Longs, "longs.peoples.bonus");
                    dataPeoplesBonus.OnChangedItem += UpdateUnit;
                    dataOfferPurchase = GetData<DataPurchase>(ReferenceType.Purchases, dataOfferPurchaseId);
                    dataOfferPurchase.OnChangedItem += OnChangeOffer;
                    dataResourceResultCloseCount = GetData<DataResource>(ReferenceType.Resources, dataResourceResultCloseCountId);
                    dataLongAdsOnEndBattle = GetData<DataLong>(ReferenceType.Longs, dataLongAdsOnEndBattleId);
                    dataWinsDaily = GetData<DataLong>(ReferenceType.Longs, dataWinDailyId);
                    dataWins = GetData<DataLong>(ReferenceType.Longs, dataWinsId);
                    dataTops = GetDatas<DataTops>(ReferenceType.Tops);
                    // Runs once at load so an offer that is already owned sets the people bonus
                    // immediately.
                    OnChangeOffer();
                    break;
                case Message.ItemClick:
                    // The clicked item's group decides whether to preview an effect on the leader
                    // or swap the displayed unit.
                    switch (parameters.Get<ReferenceType>(0))
                    {
                        case ReferenceType.Effects:
                            DrawEffect(parameters.Get<DataEffectCrowd>(0));
                            break;
                        case ReferenceType.Units:
                            SetCurrent(parameters.Get<DataUnitCrowd>(0));
                            break;
                    }
                    break;
                case Message.SetPage:
                    switch (parameters.Get<Page>(0))
                    {
                        // These overlay pages return early and leave the squad and effect
                        // untouched.
                        case Page.Settings:
                        case Page.ExitMenu:
                        case Page.ApplyExit:
                        case Page.PreLoading:
                            return;
                        case Page.Base:
                            // Queues an unlock congratulation for each non-default item that is
                            // available but not yet shown; SetShow marks it, so each item is
                            // announced once. The reason is "purchase" when its purchase count is
                            // above zero, otherwise "quest".
                            foreach (DataUnitCrowd item in dataUnits.Items)
                            {
                                if (!item.Reference.IsDefault && !item.Show && item.Available(Payer))
                                {
                                    Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, true, Page.Congratulation, item);
                                    item.SetShow(true);
                                    Analytics.SendEvent("skin_unlock", new() { { "skin_name", item.ReferenceId }, { "unlock_reason", item.DataPurchase != null && item.DataPurchase.Count > 0 ? "purchase" : "quest" } });
                                }
                            }
                            foreach (DataEffectCrowd item in dataEffects.Items)
                            {
                                if (!item.Reference.IsDefault && !item.Show && item.Available(Payer))
                                {
                                    Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, true, Page.Congratulation, item);
                                    item.SetShow(true);
                                    Analytics.SendEvent("effect_unlock", new() { { "effect_name", item.ReferenceId }, { "unlock_reason", item.DataPurchase != null && item.DataPurchase.Count > 0 ? "purchase" : "quest" } });
                                }
                            }
                            // Rebuilds the squad, which is a no-op when the same unit is shown and
                            // the squad size still matches.
                            SetCurrent(dataUnits.Current);
                            if (gifts != null)
                            {
                                foreach (var gift in gifts)
                                {
                                    Destroy(gift.gameObject);
                                }
                                gifts.Clear();
                            }
                            // Leaving a shop-like page: followers (from index 1) are shown again
                            // and the leader returns to normal quality.
                            for (int i = 1; i < currentGameObjects.Count; i++)
                            {
                                currentGameObjects[i].GetComponent<ColliderInfo>().Model.SetActive(true);
                            }
                            currentGameObjects[0].GetComponent<ColliderInfo>().Customizer.SetQuality(false);
                            // Deferred by one frame through the coroutine before tops are checked.
                            StartCoroutine(CheckTopsCoroutine());
                            DrawEffect(dataEffects.GetCurrent(ObjectGroup.Permanent));
                            break;
                        case Page.Respawn:
                            EndGame();
                            break;
                        case Page.Result:
                            EndGame();
                            break;
                        // Shop-like pages hide the followers and switch the leader's customizer to
                        // high quality.
                        case Page.Equipment:
                        case Page.CloakRoom:
                        case Page.Inventory:
                        case Page.Shop:
                            for (int i = 1; i < currentGameObjects.Count; i++)
                            {
                                currentGameObjects[i].GetComponent<ColliderInfo>().Model.SetActive(false);
                            }
                            currentGameObjects[0].GetComponent<ColliderInfo>().Customizer.SetQuality(true);
                            break;
                        default:
                            break;
                    }
                    break;
                case Message.GamePhase:
                    switch (parameters.Get<GamePhase>(0))
                    {
                        case GamePhase.Result:
                            EndGame();
                            break;
                    }
                    break;
                case Message.ToBattle:
                    // Counts one session per battle start before the battle begins.
                    dataSession.Increment(1);
                    ToBattle();
                    break;
                case Message.ToHangar:
                    // When the flag is false the ad logic runs; the squad objects are destroyed in
                    // both cases.
                    if (!parameters.Get<bool>(0))
                    {
                        ShowADS();
                    }
                    DestroyCurrent();
                    break;
            }
        }

        /// <summary>
        /// Plays the effect at the leader's model. A Permanent effect replaces the stored one and
        /// is parented to the model at local zero; any other group plays once and releases the
        /// stored permanent effect to its pool.
        /// </summary>
        private void DrawEffect(DataEffectCrowd dataEffect)
        {
            // No leader means there is nothing to attach to.
            if (currentGameObjects.Count == 0)
                return;
            var unitModel = currentGameObjects[0].GetComponent<ColliderInfo>().Model.transform;

            var effect = Instance<IEffects>(StaticType.Effects).Play(dataEffect.Reference.EffectId, unitModel.position, unitModel.rotation);
            switch (dataEffect.Reference.ObjectGroup)
            {
                case ObjectGroup.Permanent:
                    // The previous effect goes back to the pool under its own id before the new
                    // one is stored.
                    if (currentEffect != null)
                        Instance<IEffects>(StaticType.Effects).PutIntoPool(currentEffectId, currentEffect.GetComponent<ParticleSystem>());
                    currentEffect = effect;
                    // Play can return null, in which case no parenting happens and nothing is
                    // stored.
                    if (currentEffect != null)
                    {
                        currentEffectId = dataEffect.Reference.EffectId;
                        currentEffect.SetParent(unitModel, false);
                        currentEffect.localPosition = Vector3.zero;
                    }
                    break;
                default:
                    if (currentEffect != null)
                    {
                        Instance<IEffects>(StaticType.Effects).PutIntoPool(currentEffectId, currentEffect.GetComponent<ParticleSystem>());
                        currentEffect = null;
                    }
                    break;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Subscribes to UI messages so Reaction receives them; the subscription is removed in
            // OnDestroy.
            StaticType.UI.AddSubscriber(this);
        }

        /// <summary>
        /// First pass: for each top with a reward place that has not been shown, marks it shown and
        /// queues a reward page. Second pass: picks the top whose Delta is most negative. For
        /// example, Deltas -3 and -5 give newDelta 3 and 5, so the second top wins with 5. Because
        /// delta starts at 0, tops with Delta &gt;= 0 never win.
        /// </summary>
        private void CheckTops()
        {
            long delta = 0;
            var winner = default(DataTop);
            foreach (DataTop item in dataTops.Items)
            {
                if (item.RewardPlace > 0 && !item.Show)
                {
                    item.Show = true;
                    Debug.LogErrorFormat("Need to reward! " + item.RewardPlace);
                    Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, true, Page.CongratulationReward, item);
                }
            }
            foreach (DataTop top in dataTops.Items)
            {
                // Tops without members are skipped, so their last place is not saved either.
                if (top.Members.Items.Count == 0)
                    continue;
                var newDelta = -top.Delta;
                if (newDelta > delta)
                {
                    delta = newDelta;
                    winner = top;
                }
                // Saved after Delta was read for this top.
                top.SaveLastPlace();
            }
            if (winner != null)
            {
                Debug.LogErrorFormat("Top {0} is not null! Delta: {1}".FormatString("color:cyan"), winner.ReferenceId, delta);
                Instance<IEventsQueue>(StaticType.EventsQueue).AddToQueue(StaticType.UI, Message.RequestPage, true, Page.CongratulationTop, winner, delta);
            }
        }

        private IEnumerator CheckTopsCoroutine()
        {
            // Waits one frame before checking.
            yield return null;
            CheckTops();
        }

        /// <summary>
        /// Does nothing when remove-ads or the offer is owned. Otherwise it bumps the close counter
        /// and pays for an ad only on multiples of the ad setting. For example, with a setting of
        /// 3, the ad runs on the 3rd and 6th close.
        /// </summary>
        private void ShowADS()
        {
            var purchase = GetData<DataPurchase>(ReferenceType.Purchases, dataPurchaseRemoveAdsId);
            if (purchase.Count > 0)
                return;
            if (dataOfferPurchase.Count > 0)
                return;

            dataResourceResultCloseCount.Increment(1);
            if (dataResourceResultCloseCount.Value % dataLongAdsOnEndBattle.Value == 0)
                priceBattleCompleteAds.Pay(Payer, OnPayAds,1);
        }
        /// <summary>
        /// Loops until stopped through StopCoroutines. Every bonusesTimer seconds, while under the
        /// cap, it spawns a random number of random bonus prefabs at respawn points taken with team
        /// -1.
        /// </summary>
        IEnumerator BonusesCoroutine()
        {
            while (true)
            {
                if (bonusesOnScene.Count < bonusesMax)
                    for (int i = 0; i < bonusesRandom.RandomValue(); i++)
                    {
                        var bonus = Instantiate(bonuses.RandomElement());
                        bonus.transform.position = Instance<IRespawnController>(StaticType.RespawnController).GetPoint(-1,2f).position;
                        bonusesOnScene.Add(bonus);
                    }
                yield return new WaitForSeconds(bonusesTimer);
            }
        }
        /// <summary>
        /// Bonus owners must call this, or the cap and the nearest-bonus search keep counting the
        /// object.
        /// </summary>
        public override void RemoveBonus(GameObject bonus)
        {
            bonusesOnScene.Remove(bonus);
        }

        /// <summary>
        /// Linear scan by straight-line distance; returns null when no bonuses are on the scene.
        /// </summary>
        public override GameObject GetNearBonus(Vector3 position)
        {
            float distance = float.PositiveInfinity;
            GameObject bonus = null;
            foreach (var item in bonusesOnScene)
            {
                float f = Vector3.Distance(item.transform.position, position);
                if (f < distance)
                {
                    distance = f;
                    bonus = item;
                }
            }
            return bonus;
        }

        /// <summary>
        /// The pay result is ignored. The remove-ads page opens at most once per stored day-of-year
        /// value, which is written before the page is requested.
        /// </summary>
        private void OnPayAds(bool result)
        {
            if (System.DateTime.Now.DayOfYear == lastADSShowDate.Value)
                return;
            lastADSShowDate.Set(System.DateTime.Now.DayOfYear);
            StaticType.UI.Reaction(Message.RequestPage, Page.RemoveAds);
        }

        /// <summary>
        /// Owning the offer sets the bonus people to 10. The change event on dataPeoplesBonus then
        /// rebuilds the squad through UpdateUnit.
        /// </summary>
        private void OnChangeOffer()
        {
            if (dataOfferPurchase.Count > 0)
            {
                dataPeoplesBonus.Set(10);
            }
        }

        /// <summary>
        /// After more than 5 sessions, refreshes the sale requirement when its resource is used up
        /// or the time left exceeds twice its duration.
        /// </summary>
        private void UpdateSessions()
        {
            if (dataSession.Value > 5)
            {
                if (dataOfferPurchase.Reference.SaleRequirement.DataResource.Value <= 0 || dataOfferPurchase.Reference.SaleRequirement.Left > dataOfferPurchase.Reference.SaleRequirement.Seconds * 2)
                {
                    dataOfferPurchase.Reference.SaleRequirement.Update(Payer);
                }
            }
        }
        /// <summary>
        /// Drops the bonus people unless the offer is owned, clears current so the squad is
        /// rebuilt, and halts the round coroutines.
        /// </summary>
        private void EndGame()
        {
            if (dataOfferPurchase.Count <= 0)
            {
                dataPeoplesBonus.Set(0);
            }
            current = null;
            StopCoroutines();
        }

        private void DestroyCurrent()
        {
            foreach (var item in currentGameObjects)
            {
                Destroy(item);
            }
            currentGameObjects.Clear();
        }

        /// <summary>
        /// Collects the gift entries whose unit is still locked. If any exist, it spawns the random
        /// count of gift prefabs one per frame, each initialised with a weighted random entry and
        /// placed at a respawn point.
        /// </summary>
        private IEnumerator CreateGifts()
        {
            var dataLongsUnits = GetDatas<DataLongs>(ReferenceType.Longs);
            List<DataUnitGift> giftsDatas = new List<DataUnitGift>();
            foreach (var item in dataUnitGifts)
            {
                var longValue = item.DataLong;
                if (!item.DataUnit.Available(Payer))
                    giftsDatas.Add(item);
            }

            if (giftsDatas.Count > 0)
            {
                // The cast truncates, so a random 5.7 gives 5 gifts.
                var count = (int)giftsCount.RandomValue();
                for (int i = 0; i < count; i++)
                {
                    if (gifts == null)
                        gifts = new List<UnitGift>();

                    var gift = Instantiate(this.ResourcesLoader.Load<UnitGift>("Prefabs/Gifts/unit_gift"));
                    gift.Init(giftsDatas.RandomWeightElement());
                    gift.transform.position = Instance<IRespawnController>(StaticType.RespawnController).GetPoint(-1,2f).position;
                    gifts.Add(gift);
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the squad from the current unit and stops any round coroutines still running.
        /// </summary>
        private void UpdateUnit()
        {
            SetCurrent(dataUnits.Current);
            StopCoroutines();
        }

        /// <summary>
        /// Each handle is checked for null because a coroutine may never have been started.
        /// </summary>
        private void StopCoroutines()
        {
            if (giftsCoroutine != null)
                StopCoroutine(giftsCoroutine);
            if (timerCoroutine != null)
                StopCoroutine(timerCoroutine);
            if (bonusesCoroutine != null)
                StopCoroutine(bonusesCoroutine);
        }
        /// <summary>
        /// Unsubscribes from UI and from the two events that call UpdateUnit.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            StaticType.UI.RemoveSubscriber(this);
            if (dataUnits != null)
                dataUnits.OnChangedCollection -= UpdateUnit;
            if (dataPeoplesBonus != null)
                dataPeoplesBonus.OnChangedItem -= UpdateUnit;
        }

        /// <summary>
        /// Ticks once per second. At 60, 30 and 10 seconds left it plays a sound and shows the
        /// informer (yellow at 30 or less, white at 60). At 3, 2 and 1 it uses red. For example,
        /// with two sounds, 3 and 2 use the last entry and 1 uses entry 0. Every tick broadcasts
        /// the remaining time.
        /// </summary>
        IEnumerator Timer(int time)
        {
            while (time > 0)
            {
                yield return new WaitForSeconds(1f);
                time--;
                if (timeSounds.Length > 0)
                {
                    if (time == 60 || time == 30 || time == 10)
                    {
                        Instance<ISounds>(StaticType.Sounds).Play(timeSounds.Length >= 4 ? timeSounds[3] : timeSounds[^1]);
                        UI.Reaction(Message.SetPage, Page.TimeInformer, $"{time}\n{"label_sec".Translate()}", time <= 30 ? Color.yellow : Color.white);
                    }
                    if (time <= 3 && time >= 1)
                    {
                        Instance<ISounds>(StaticType.Sounds).Play(timeSounds.Length >= time ? timeSounds[time - 1] : timeSounds[^1]);
                        UI.Reaction(Message.SetPage, Page.TimeInformer, $"{time}\n{"label_sec".Translate()}", Color.red);
                    }
                }
                UI.Reaction(Message.Timer, time);
            }
            // After the countdown it switches to the result phase, ranks the players, loads them
            // into every top and opens the result page with the ranked list.
            UI.Reaction(Message.GamePhase, GamePhase.Result);
            PlayerCrowd one = null;
            // Assigns each player's 1-based Position and calls Final(true) on each.
            var playerList = GetPlayers(out one);
            foreach (DataTop top in dataTops.Items)
            {
                top.Members.Load(GetMembers(playerList));
            }
            UI.Reaction(Message.RequestPage, Page.Result, playerList);
        }

        /// <summary>
        /// Builds a {"items": [...]} payload in ranked order with ids member.0, member.1 and so on;
        /// place is Position - 1, so it is zero-based.
        /// </summary>
        private Dictionary<string, object> GetMembers(List<PlayerCrowd> playerList)
        {
            var items = new List<object>();
            foreach (var player in playerList)
            {
                var id = "member." + items.Count;
                items.Add(new Dictionary<string, object>() { { "id", id }, { "refId", id }, { "nick", player.Nick },
                    { "score", player.Count }, { "isMe", player.IsMine }, { "place", player.Position - 1 }, { "isDead", player.IsDead } });
            }
            return new Dictionary<string, object>() { { "items", items } };
        }

        public override void AddPlayer(GameObject player)
        {
            players.Add(player.GetComponent<PlayerCrowd>());
        }

        public override void RemovePlayer(GameObject player)
        {
            players.Remove(player.GetComponent<PlayerCrowd>());
        }

        /// <summary>
        /// Negative teams get effects[0] and team 0 gets the profile's current Recruit effect.
        /// Other teams index effects by team, falling back to effects[0] when team is not below
        /// materials.Length.
        /// </summary>
        public override int GetEffect(int team)
        {
            if (team < 0)
                return effects[0];

            if (team == 0)
                return (GetDatas<DataEffectsCrowd>(ReferenceType.Effects)).GetCurrent(ObjectGroup.Recruit).Reference.EffectId;

            return materials.Length > team ? effects[team] : effects[0];
        }

        /// <summary>
        /// Zero-based rank after sorting, which reorders players; IndexOf returns -1 for an
        /// unregistered player.
        /// </summary>
        public override int GetPosition(IPlayer player)
        {
            return GetPlayers().IndexOf((PlayerCrowd)player);
        }

        /// <summary>
        /// Living players come before dead ones and are ordered by Count descending. For example,
        /// alive counts 5 and 9 plus a dead player with 12 sort as 9, 5, 12.
        /// </summary>
        private List<PlayerCrowd> GetPlayers()
        {
            players.Sort((one, two) =>
            {
                if (one.IsDead)
                {
                    if (two.IsDead)
                        return 0;
                    return 1;
                }

                if (two.IsDead)
                    return -1;

                return two.Count.CompareTo(one.Count);
            });
            return players;
        }

        /// <summary>
        /// top ends up as the first player with the highest Count across the whole list, dead
        /// players included.
        /// </summary>
        private List<PlayerCrowd> GetPlayers(out PlayerCrowd top)
        {
            var list = GetPlayers();
            top = null;
            for (int i = 0; i < list.Count; i++)
            {
                var player = list[i];
                player.Position = i + 1;
                if (top == null || top.Count < player.Count)
                {
                    top = player;
                }
                player.Final(true);
            }
            return list;
        }
        /// <summary>
        /// Returns early when the squad exists, its size equals 1 + dataPeoples + dataPeoplesBonus,
        /// and the unit is unchanged. Otherwise it destroys the squad and rebuilds it at the old
        /// leader's position, or at a MyTeam respawn point when there was no unit or no squad.
        /// </summary>
        private void SetCurrent(DataUnitCrowd dataUnit)
        {
            if (currentGameObjects.Count > 0 && currentGameObjects.Count == dataPeoples.Value + dataPeoplesBonus.Value + 1)
            {
                if (current == dataUnit)
                    return;
            }

            Vector3 position = Vector3.zero;
            if (currentGameObjects.Count > 0)
            {
                if (current != null)
                    position = currentGameObjects[0].transform.position;
                foreach (var item in currentGameObjects)
                {
                    Destroy(item);
                }
                currentGameObjects.Clear();
            }
            // Also taken when the old leader stood exactly at the origin.
            if (position == Vector3.zero)
            {
                var basePoint = Instance<IRespawnController>(StaticType.RespawnController).GetPoint(IRespawnController.MyTeam,2f);
                if (basePoint != null)
                {
                    position = basePoint.position;
                }
            }

            current = dataUnit;
            if (current != null)
            {
                ColliderInfo mainColliderInfo = InstantiateUnit(current);
                var unit = mainColliderInfo.gameObject;
                if (unit == null)
                {
                    Debug.LogErrorFormat(this, "Prefab '{0}' was not found!", current.Reference.Prefab);
                    return;
                }
                unit.transform.position = position;
                mainColliderInfo.Model.transform.position = position;
                // The camera follows the leader's model.
                Instance<IMainCamera>(StaticType.MainCamera).SetTarget(mainColliderInfo.Model.transform);

                currentGameObjects.Add(unit);

                // Followers sit in rows of 6 spaced 2 apart, behind the leader for team 0 and in
                // front otherwise, with y flattened. For example, i = 7 gives row 1 and column 1,
                // so the offset is 4 back and (1 - 3 + 0.5) * 2 = -3 to the side; columns span -5
                // to 5.
                int columns = 6;
                float distance = 2f;
                for (int i = 0; i < dataPeoples.Value + dataPeoplesBonus.Value; i++)
                {
                    mainColliderInfo = InstantiateUnit(current);
                    var row = i / columns;
                    int column = i % columns;
                    Vector3 posAdd = (IRespawnController.MyTeam == 0) ? -unit.transform.forward * (row + 1) * distance : unit.transform.forward * (row + 1) * distance;
                    posAdd += unit.transform.right * ((column - columns / 2f + (columns % 2 == 0 ? 0.5f : 0f)) * distance);
                    posAdd.y = 0f;
                    mainColliderInfo.gameObject.transform.position = position + posAdd;
                    mainColliderInfo.Model.transform.position = position + posAdd;
                    currentGameObjects.Add(mainColliderInfo.gameObject);
                }

                for (int i = 1; i < currentGameObjects.Count; i++)
                {
                    // Matches the current page: followers are hidden and the leader is set to high
                    // quality while the shop is open.
                    currentGameObjects[i].GetComponent<ColliderInfo>().Model.SetActive(UI.CurrentPage != Page.Shop);
                }
                currentGameObjects[0].GetComponent<ColliderInfo>().Customizer.SetQuality(UI.CurrentPage == Page.Shop);
            }
            // Runs even when dataUnit is null; DrawEffect returns early if no objects exist.
            DrawEffect(dataEffects.GetCurrent(ObjectGroup.Permanent));
        }

        private ColliderInfo InstantiateUnit(DataUnitCrowd dataUnit)
        {
            // Loads the prefab by the reference's path and names the instance after ReferenceId;
            // neutral units take the team-0 material.
            ColliderInfo colliderInfo = Instantiate(this.ResourcesLoader.Load<ColliderInfo>(dataUnit.Reference.Prefab));
            colliderInfo.name = dataUnit.ReferenceId;
            colliderInfo.Customizer.SetData(dataUnit, dataUnit.Reference.IsNeutral ? GetMaterial(0) : dataUnit.Reference.Material);
            return colliderInfo;
        }

        public void ToBattle()
        {
            StartCoroutine(StartBattle());
        }
        /// <summary>
        /// Requests the battle page, then after a frame prepares the leader as the local player.
        /// After another frame it initialises the leader's recruiter and turns every follower into
        /// a team -1 bot owned by that recruiter. It then restarts the round coroutines and enters
        /// the game phase. It needs a non-null current and a leader.
        /// </summary>
        IEnumerator StartBattle()
        {
            StaticType.UI.Reaction(Message.RequestPage, Page.Battle);
            yield return null;
            PrepareToBattle(currentGameObjects[0], current.ReferenceId, true, IRespawnController.MyTeam);
            yield return null;
            Recruiter mainRecruiter = currentGameObjects[0].GetComponentInChildren<Recruiter>();
            mainRecruiter.Init();
            for (int i = 1; i < currentGameObjects.Count; i++)
            {
                var enemy = currentGameObjects[i].GetComponent<ColliderInfo>();
                AIDispacther.SetBot(enemy, -1, current);
                mainRecruiter.SetMine(enemy,false);
            }

            StopCoroutines();
            StartCoroutines();

            StaticType.UI.Reaction(Message.GamePhase, GamePhase.Game);
        }

        private void StartCoroutines()
        {
            timerCoroutine = StartCoroutine(Timer(timer));
            giftsCoroutine = StartCoroutine(CreateGifts());
            bonusesCoroutine = StartCoroutine(BonusesCoroutine());
        }

        /// <summary>
        /// Team -1 marks a neutral unit: it gets no action sphere, PlayerCrowd or canStop, and uses
        /// the Neutral layers. Other teams use the Player layer and a Player_{team} attack layer.
        /// colliderInfo.Init runs last, after every field is set.
        /// </summary>
        public override IUnitController PrepareToBattle(GameObject go, string dataUnitId, bool isMe, int team)
        {
            SingleNetPlayer snp = go.AddComponent<SingleNetPlayer>();
            snp.TeamID = team;

            var pc = go.AddComponent<TopDownPController>();
            pc.IsMine = isMe;
            pc.SetControlled(isMe);
            if (team != -1)
                pc.CanStop = canStop;

            var colliderInfo = go.GetComponent<ColliderInfo>();

            if (team != -1)
            {
                SetActionSphere(go, dataUnitId, team, actionRadius);
                pc.Rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                PlayerCrowd pl = go.GetOrAdd<PlayerCrowd>();
                colliderInfo.Player = pl;
                
            }
            colliderInfo.Attacker = SetAttackSphere(go, team, 2f);
            colliderInfo.Collider = colliderInfo.Attacker.GetComponent<Collider>();

            colliderInfo.PController = pc;

            colliderInfo.SettingsContainer = go.GetComponent<SettingsContainer>();

            go.layer = LayerMask.NameToLayer(team != -1 ? "Player" : "Neutral");
            colliderInfo.Attacker.gameObject.layer = LayerMask.NameToLayer(team != -1 ? $"Player_{team}" : "Neutral");

            colliderInfo.Init();
            return pc;
        }

        /// <summary>
        /// Trigger sphere with its centre raised by half the radius, parented at local zero.
        /// </summary>
        private Attacker SetAttackSphere(GameObject go, int team, float radius)
        {
            Transform transform = new GameObject("AttackSphere").transform;
            var sphere = transform.gameObject.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.center = new Vector3(0, radius / 2, 0);
            sphere.isTrigger = true;
            transform.SetParent(go.transform, false);
            return transform.gameObject.AddComponent<Attacker>();
        }

        public override void SetActionSphere(GameObject go, string dataUnitId, int team, float radius)
        {
            // Reuses a child named ActionSphere under this manager's own transform if one exists,
            // then moves it under go.
            Transform transform = base.transform.Find("ActionSphere") ?? new GameObject("ActionSphere").transform;
            var sphere = transform.gameObject.GetOrAdd<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = true;
            transform.SetParent(go.transform, false);
            transform.gameObject.layer = LayerMask.NameToLayer("ActionSphere");

            Recruiter recruiter = transform.gameObject.GetOrAdd<Recruiter>();
            recruiter.SetData(GetData<DataUnitCrowd>(ReferenceType.Units, dataUnitId), GetMaterial(team));
            recruiter.Init();
        }

        /// <summary>
        /// Negative or out-of-range teams fall back to colors[0].
        /// </summary>
        public override Color GetColor(int team)
        {
            if (team < 0)
                return colors[0];

            return colors.Length > team ? colors[team] : colors[0];
        }

        /// <summary>
        /// Negative or out-of-range teams fall back to materials[0].
        /// </summary>
        public override Material GetMaterial(int team)
        {
            if (team < 0)
                return materials[0];

            return materials.Length > team ? materials[team] : materials[0];
        }

        private void PrepareToBase(GameObject go)
        {
            Destroy(go.GetComponent<TopDownPController>());
        }
    }
}
