/*
 * Turns other crowd units into followers of the owning controller and handles kills. Contact
 * through the child trigger calls SetMine, which either kills a leader-level target when
 * attacking, recruits a free bot, or steals a bot from a smaller crowd. It then hands the unit a
 * follow point that CreatePoint places in widening rings under pointsRoot. The points dictionary
 * maps each follow point to the controller occupying it, and Remove returns points to
 * freeTranforms for reuse. Start must run before any recruit, since it seeds the ring counters,
 * creates pointsRoot and resolves the stat, sound, effect and vibration services that SetMine
 * uses.
 */
namespace CyreLor
{
    using CyreLor.BOTS;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class Recruiter : MonoBehaviourBase
    {
        /// <summary>
        /// Only increased in the attack path of SetMine, which pushes it to the player stat, the UI
        /// and the session counter.
        /// </summary>
        private int kills;
        /// <summary>
        /// Slots in the current ring minus one: a ring is finished when currentCount passes 0 to
        /// -1, so the first ring holds 8 points, and this then grows by 4 per ring (12 points, then
        /// 16, and so on).
        /// </summary>
        private int positionsInLine = 7;
        private float positionsSize = 1.5f;
        /// <summary>
        /// Follow point to the controller last assigned to it; entries are overwritten on reuse,
        /// never removed.
        /// </summary>
        private Dictionary<Transform, PController> points = new Dictionary<Transform, PController>();
        /// <summary>
        /// Every point ever created, in creation order; its count names new points and OnDrawGizmos
        /// draws them.
        /// </summary>
        private List<Transform> positions = new List<Transform>();
        /// <summary>
        /// Remaining slots in the current ring; stays -1 until Start sets it.
        /// </summary>
        private int currentCount = -1;
        private List<Transform> freeTranforms = new List<Transform>();
        private int effectKillId = -1;
        private DataUnitCrowd dataUnit;
        private CustomizerCrowd customizer;
        private Material material;
        private ISoundSettings soundSettings;
        private IEffectSettings effectSettings;
        private PController pController;
        private CyreLor.BOTS.AI ai;
        private PlayerCrowd player;
        private Transform effect;
        private ParticleSystem[] particleSystems;
        private Transform pointsRoot;
        private int currentLine;
        private ColliderInfo colliderInfo;
        private DataLong dataRecruitCount;
        private DataLong dataRecruitSessionCount;
        private DataLong dataKillsCount;
        private DataLong dataKillsSessionCount;
        private DataLong dataStealCount;
        private DataLong dataStealSessionCount;
        /// <summary>
        /// Read once in Start, so later changes to the vibration setting are not seen by this
        /// recruiter.
        /// </summary>
        private bool vibrate;
        protected IColliderInfoContainer container;
        private DataEffectCrowd dataKillEffect;
        protected IAIDispacther aiDispacther;

        public Recruiter()
        {
        }

        public void Init()
        {
            pController = GetComponentInParent<PController>();
            player = GetComponentInParent<PlayerCrowd>();
            Collider = GetComponentInChildren<SphereCollider>();
        }

        private void Start()
        {
            currentCount = positionsInLine;
            currentLine = 1;
            colliderInfo = GetComponentInParent<ColliderInfo>();
            // Registers this recruiter and its controller on the parent's attacker so hits from it
            // lead back to this crowd.
            colliderInfo.Attacker.Recruiter = this;
            colliderInfo.Attacker.Owner = pController;
            // The local player's kill effect is its current selection, while other crowds get a
            // random one.
            if (pController.IsMine)
            {
                UI.Reaction(Message.Kills, kills);
                dataKillEffect = ExtensionsBase.GetDatas<DataEffectsCrowd>(ReferenceType.Effects).GetCurrent(ObjectGroup.Kill);
            }
            else
            {
                dataKillEffect = ExtensionsBase.GetDatas<DataEffectsCrowd>(ReferenceType.Effects).GetRandom(ObjectGroup.Kill);
            }
            if (effectSettings == null)
            {
                effectSettings = GetComponentInParent<IEffectSettings>();
                if (effectSettings != null)
                {
                    effectSettings.SetEffect(EffectTarget.Hit, ExtensionsBase.Instance<IGameManager>(StaticType.GameManager).GetEffect(pController.Team));
                    effectSettings.SetEffect(EffectTarget.Kill, dataKillEffect.Reference.EffectId);
                }
            }
            container = ExtensionsBase.Instance<IColliderInfoContainer>(StaticType.CollidersContainer);
            // pController is read above before this call, so it must already be assigned when
            // Start runs.
            Init();
            // Follow points are parented under this child object so they move with the recruiter.
            pointsRoot = new GameObject("Points_Root").transform;
            pointsRoot.SetParent(transform, false);
            dataRecruitCount = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.recruits");
            dataKillsCount = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.kills");
            dataStealCount = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.steals");
            dataRecruitSessionCount = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.recruits.session");
            // Session counters restart at zero each time a recruiter starts, while the totals keep
            // accumulating.
            dataRecruitSessionCount.Set(0);
            dataKillsSessionCount = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.kills.session");
            dataKillsSessionCount.Set(0);
            dataStealSessionCount = ExtensionsBase.GetData<DataLong>(ReferenceType.Longs, "longs.steals.session");
            dataStealSessionCount.Set(0);
            vibrate = ExtensionsBase.GetData<DataBool>(ReferenceType.Bools, "bools.settings.vibration").Value;
            vibrationSystem = ExtensionsBase.Instance<IVibrationSystem>(StaticType.VibrationSystem);

            soundSettings = ExtensionsBase.Instance<ISounds>(StaticType.Sounds).GameObject.GetComponentInChildren<ISoundSettings>();
        }

        /// <summary>
        /// Returns the oldest free point without taking it off the list; SetMine removes it once
        /// assigned, so two reads without an assignment yield the same point.
        /// </summary>
        private Transform NextPosition
        {
            get
            {
                if (freeTranforms.Count > 0)
                {
                    return freeTranforms[0];
                }
                return CreatePoint();
            }
        }

        public PController PController
        {
            get
            {
                return pController;
            }
            set
            {
                pController = value;
            }
        }

        /// <summary>
        /// Cached on first read; null if the controller's AI is of another type.
        /// </summary>
        public CyreLor.BOTS.AI AI
        {
            get
            {
                if (ai == null)
                {
                    ai = pController.AI as CyreLor.BOTS.AI;
                }
                return ai;
            }
        }

        public PlayerCrowd Player
        {
            get
            {
                return player;
            }
            set
            {
                player = value;
            }
        }

        public SphereCollider Collider { get; set; }

        /// <summary>
        /// Only points this recruiter has handed out can be freed; the dictionary entry stays and
        /// is overwritten when the point is reused.
        /// </summary>
        public void Remove(Transform transform)
        {
            if (points.ContainsKey(transform))
            {
                freeTranforms.Add(transform);
            }
        }

        /// <summary>
        /// Places a point in a random horizontal direction at radius positionsSize * currentLine,
        /// shifted backward by half a spacing per ring beyond the first, and at least 3 from the
        /// centre. Example: on ring 1 the radius is 1.5, which is lifted to 3; on ring 2 it is 3
        /// with a 0.75 backward shift, and any result under 3 is pushed back out to 3.
        /// </summary>
        private Transform CreatePoint()
        {
            Transform transform = new GameObject(positions.Count.ToString()).transform;
            transform.SetParent(pointsRoot);
            float d = positionsSize * currentLine;
            Vector3 normalized = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0f, UnityEngine.Random.Range(-1f, 1f)).normalized;
            normalized *= d;
            normalized -= Vector3.forward * (currentLine - 1) * positionsSize * 0.5f;
            if (normalized.magnitude < 3f)
            {
                normalized = normalized.normalized * 3f;
            }
            transform.localPosition = normalized;
            currentCount--;
            if (currentCount == -1)
            {
                currentLine++;
                positionsInLine += 4;
                currentCount = positionsInLine;
            }
            positions.Add(transform);
            return transform;
        }

        public CustomizerCrowd Customizer
        {
            get
            {
                if (customizer == null)
                {
                    customizer = GetComponentInParent<ColliderInfo>().Customizer;
                }
                return customizer;
            }
        }

        public void SetData(DataUnitCrowd dataUnit, Material material)
        {
            this.dataUnit = dataUnit;
            this.material = material;
        }

        /// <summary>
        /// Returns the follow point given to the unit, or null when nothing changes hands. Attack
        /// mode can kill a target that has no AI or is a main AI, can turn units without AI into
        /// bots, and can take owned bots; non-attack mode only takes bots that are neither main nor
        /// owned.
        /// </summary>
        public Transform SetMine(ColliderInfo other, bool attack = false)
        {
            if (pController == null)
            {
                return null;
            }
            if (player.IsDead)
            {
                return null;
            }
            if (other == null)
            {
                return null;
            }
            PController otherController = other.PController;
            // A unit never recruits itself.
            if (otherController == this.pController)
            {
                return null;
            }
            CyreLor.BOTS.AI ai = other.AI;
            PlayerCrowd playerCrowd = other.Player;
            // Kill path: a shielded or not yet initialised target stops the whole call.
            if (attack && (ai == null || ai.Main))
            {
                if (playerCrowd.Shield || !playerCrowd.Inited)
                {
                    return null;
                }
                effectSettings.Play(EffectTarget.Kill, playerCrowd.ColliderInfo.Model.transform.position, playerCrowd.ColliderInfo.Model.transform.rotation);
                kills++;
                player.SetStat("kills", kills);
                if (playerCrowd != null)
                {
                    playerCrowd.SetDead(Player);
                }
                // Bots are spawned at the victim's position after its death.
                AIDispacther.SpawnBots(playerCrowd.transform.position);
                // For a victim that is not local, the battle info page is requested with the
                // you-killed label unless the respawn page is open; a local victim's device
                // vibrates for one second.
                if (!playerCrowd.Controller.IsMine)
                {
                    if (UI.CurrentPage != Page.Respawn)
                    {
                        UI.Reaction(Message.RequestPage, CyreLor.Page.BattleInfo, "label_you_killed".Translate(), playerCrowd, Player);
                    }
                }
                else if (vibrate)
                {
                    Vibrate(1000);
                }
                // Kill feedback and persistent counters apply only to a local killer or a bot
                // whose owner is local.
                if (this.pController.IsMine || (AI.Owner != null && AI.Owner.IsMine))
                {
                    Debug.LogError(string.Concat(new object[]{"Death:", other.name, "; KILL: ", kills}), this);
                    UI.Reaction(Message.Kills, kills);
                    if (soundSettings != null)
                    {
                        soundSettings.Play(EffectTarget.Kill);
                    }
                    if (dataKillsCount != null)
                    {
                        dataKillsCount.Increment(1L);
                        dataKillsSessionCount.Set(kills);
                    }
                    if (vibrate)
                    {
                        Vibrate(700);
                    }
                }
            }
            // After a kill the code goes on, so the victim's body is recruited as well; a unit
            // without AI becomes a bot with control switched off, which only attack mode allows.
            if (ai == null)
            {
                if (!attack)
                {
                    return null;
                }
                ai = new CyreLor.BOTS.AI(other.gameObject);
                otherController.AI = ai;
                otherController.SetControlled(false);
            }
            // Without attack, main units and bots already owned by anyone are left alone.
            if ((ai.Main || ai.Owner != null) && !attack)
            {
                return null;
            }
            bool flag = false;
            // A steal needs a strictly larger crowd: with 10 units against the owner's 10 it is
            // refused, and with 11 it succeeds; flag is then passed to player.Add to mark the
            // steal.
            if (ai.Owner != null)
            {
                playerCrowd = ai.Owner.GetComponent<PlayerCrowd>();
                if (playerCrowd.Count >= player.Count)
                {
                    return null;
                }
                if (playerCrowd.Shield)
                {
                    return null;
                }
                playerCrowd.Remove(ai);
                if (PController.IsMine && dataStealCount != null)
                {
                    dataStealCount.Increment(1L);
                    dataStealSessionCount.Increment(1L);
                }
                flag = true;
            }
            else if (PController.IsMine && dataRecruitCount != null)
            {
                dataRecruitCount.Increment(1L);
                dataRecruitSessionCount.Increment(1L);
            }
            // The recruiting side hears pick-up and shot; if the unit or its previous owner is
            // local, that side hears pick-up and hit instead, since ai.Owner is only reassigned
            // below.
            if (PController.IsMine)
            {
                if (soundSettings != null)
                {
                    soundSettings.Play(EffectTarget.PickUp);
                    soundSettings.Play(EffectTarget.Shot);
                }
                if (vibrate)
                {
                    Vibrate(45);
                }
            }
            else if (otherController.IsMine || (ai != null && ai.Owner != null && ai.Owner.IsMine))
            {
                if (soundSettings != null)
                {
                    soundSettings.Play(EffectTarget.PickUp);
                    soundSettings.Play(EffectTarget.Hit);
                }
            }
            // It is removed from freeTranforms and recorded in points so that Remove can release
            // it later.
            Transform transform = NextPosition;
            ai.Owner = this.pController;
            ai.Main = false;
            ai.ClearActions();
            ai.AddAction(AIStatus.Calmness, ActionsFactory.CreateFollow(transform, ai, -1f));
            ai.MainTarget = transform;
            // The unit joins this team, its body goes to the local or general unit layer, and its
            // attacker goes to this team's player layer.
            otherController.Team = this.pController.Team;
            points[transform] = otherController;
            freeTranforms.Remove(transform);
            other.gameObject.layer = LayerMask.NameToLayer(PController.IsMine ? "PlayerUnit" : "Unit");
            other.Attacker.gameObject.layer = LayerMask.NameToLayer("Player_" + this.pController.Team);
            CustomizerCrowd customizers = other.Customizer;
            if (customizers != null)
            {
                customizers.SetData(dataUnit, Customizer.Material);
            }
            player.Add(ai, flag);
            if (otherController.ColliderInfo.Renderer.isVisible && effectSettings != null)
            {
                effectSettings.Play(EffectTarget.Hit, other.transform.position, Quaternion.identity);
            }
            // Stamps the recruit time and points the unit's attacker at this recruiter, as Start
            // does for the recruiter's own attacker.
            other.Attacker.DelayTime = Time.time;
            other.Attacker.Recruiter = this;
            other.Attacker.Owner = this.pController;
            return transform;
        }

        private void Vibrate(long milliseconds)
        {
            vibrationSystem.Vibrate(milliseconds);
        }

        /// <summary>
        /// Trigger contacts never attack, so they only take bots that are neither main nor owned.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            SetMine(container.GetInfo(other), false);
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            foreach (Transform transform in positions)
            {
                Gizmos.DrawSphere(transform.position, 0.25f);
            }
        }

        /// <summary>
        /// Resolved on first use and cached.
        /// </summary>
        protected IAIDispacther AIDispacther
        {
            get
            {
                if (aiDispacther == null)
                {
                    aiDispacther = ExtensionsBase.Instance<IAIDispacther>(StaticType.AIDispatcher);
                }
                return aiDispacther;
            }
        }

        public int Kills
        {
            get
            {
                return kills;
            }
        }
    }
}
