/*
 * Tracks a character's hit points and drives damage, death and respawn. Start gathers subscribers
 * from singletons and child components, registers the colliders with the collider container, and
 * registers this object with the hit-points container. Process hands hit settings to a lazily
 * created processor. Damage reports to the hit-points container and then applies the loss through
 * DamageReceive. Reaching the minimum calls Die, which broadcasts Destroy and, for the local
 * player, raises a network event and later respawns at a team point. RespawnReceive and
 * RespawnComplete then restore the pose, processor state, layer and UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class HitPointsSystem : MonoBehaviour, IHitPointsSystem, ICollider, ITeam
    {
        [SerializeField]
        private Vector3 offsetBar = new Vector3(0f, 2.3f, 0f);
        /// <summary>
        /// Layer name the whole object moves to in Die; an empty string skips the layer change.
        /// </summary>
        [SerializeField]
        private string layerOnDestroy = "ParallelWorld";
        [SerializeField]
        private SettingsContainer container;
        [SerializeField]
        private Collider[] colliders;
        [SerializeField]
        private ColliderDependence[] colliderDependences;
        [SerializeField]
        private int destroyEffect;
        [SerializeField]
        private bool changeLayerOnDestroy;

        /// <summary>
        /// Filled at the end of Start from child components, and each one gets Send() in Die. It
        /// stays null before Start, which Die checks for.
        /// </summary>
        private IAimingTarget[] aimingTargets;
        private INetPlayer player;
        private List<ISubscriber> subscribers = new List<ISubscriber>();
        private IHPSystemProcessor processor;
        /// <summary>
        /// Cached HP setting: damage lowers current, and Minimum decides whether the character is
        /// dead.
        /// </summary>
        private Clamper hitPoints;
        private Dictionary<Collider, ColliderDependence> dependencies = null;

        public GameObject GameObject
        {
            get
            {
                return gameObject;
            }
        }

        /// <summary>
        /// Fetched with GetComponent on first access and cached. If the component is missing, this
        /// stays null and is looked up again on the next access.
        /// </summary>
        public INetPlayer Player
        {
            get
            {
                if (player == null)
                {
                    player = GetComponent<INetPlayer>();
                }

                return player;
            }
        }

        /// <summary>
        /// Returns -1 when the player has no Sync object; otherwise it returns the network view id.
        /// That id is passed to the hit-points container and to network events.
        /// </summary>
        public int ViewID
        {
            get
            {
                if (Player.Sync == null)
                {
                    return -1;
                }

                return Player.Sync.ViewID;
            }
        }

        /// <summary>
        /// Built once, on first access, from colliderDependences keyed by collider; if two entries
        /// share a collider, the later one wins. Changes to colliderDependences after that first
        /// access, for example by Init, do not show here.
        /// </summary>
        public Dictionary<Collider, ColliderDependence> Dependencies
        {
            get
            {
                if (dependencies == null)
                {
                    dependencies = new Dictionary<Collider, ColliderDependence>();
                    for (int i = 0; i < colliderDependences.Length; i++)
                    {
                        dependencies[colliderDependences[i].Collider] = colliderDependences[i];
                    }
                }

                return dependencies;
            }
        }

        /// <summary>
        /// Creates a SimpleHPSystemProcessor and initialises it with this component before its
        /// first use, so Process and RespawnReceive always get an initialised processor.
        /// </summary>
        private IHPSystemProcessor Processor
        {
            get
            {
                if (processor == null)
                {
                    processor = new SimpleHPSystemProcessor();
                    processor.Init(this);
                }

                return processor;
            }
        }

        public Clamper HitPoints
        {
            get
            {
                if (hitPoints == null)
                {
                    // Requires container to be set, either serialized or by Init; the value is
                    // read once and then cached.
                    hitPoints = container.GetSetting(SettingName.HP);
                }

                return hitPoints;
            }
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
        }

        public ITeam TeamController
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Team is read from the player's TeamID; the setter ignores assignments.
        /// </summary>
        public int Team
        {
            get
            {
                return Player.TeamID;
            }
            set
            {
            }
        }

        public string Description
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Messages sent to this component are ignored.
        /// </summary>
        public void Reaction(Message type, params object[] parameters)
        {
        }

        public List<ISubscriber> Subscribers
        {
            get
            {
                return subscribers;
            }
        }

        /// <summary>
        /// A null subscriber is logged and skipped, and a duplicate is not added again. Each
        /// subscriber therefore gets at most one Reaction per Event.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscriber == null)
            {
                Debug.LogWarningFormat(this, "Subscriber is null! {0}", name);
                return;
            }

            if (subscribers.Contains(subscriber))
            {
                return;
            }

            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        /// <summary>
        /// Calls subscribers in the order they were added.
        /// </summary>
        public void Event(Message type, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(type, parameters);
            }
        }

        /// <summary>
        /// Logs the settings and forwards performer, collider, settings and team to the processor;
        /// the hit point is not passed on.
        /// </summary>
        public void Process(int performerId, Collider collider, Settings parameters, Vector3 point, int team)
        {
            Debug.Log("[" + name + "] Process: " + parameters.ToString(), this);
            Processor.Process(performerId, collider, parameters, team);
        }

        /// <summary>
        /// Returns true only when this call brings HP to the minimum and triggers Die. A character
        /// already at the minimum takes no damage and returns false. Example: with current 30,
        /// damage 10 leaves 20 and returns false unless 20 already counts as the minimum.
        /// </summary>
        public bool DamageReceive(int performerId, int colliderType, float damage)
        {
            Debug.LogWarningFormat("{0} Damage: {1}; Performer: {2}; Collider: {3}", name, damage, performerId, (ColliderType)colliderType);
            if (HitPoints.Minimum)
            {
                Debug.LogErrorFormat("{0} Damage: {1}; Performer: {2}; Collider: {3}! Hit Points MINIMUM! Respawn, please!", name, damage, performerId, (ColliderType)colliderType);
                return false;
            }

            HitPoints.current -= damage;
            // Only the owning player's UI is refreshed, with current and max HP.
            if (Player.IsMine)
            {
                StaticType.UI.Reaction(Message.ParameterChanged, SettingName.HP, HitPoints.current, HitPoints.Max);
            }
            if (HitPoints.Minimum)
            {
                Die(performerId, colliderType);
                return true;
            }

            return false;
        }

        public bool Damage(int performerId, int colliderType, float damage)
        {
            // Reports the damage to the hit-points container under this ViewID first, then applies
            // it locally and returns DamageReceive's result.
            StaticType.HitPointsContainer.Instance<IHitPointsContainer>().Damage(ViewID, damage, performerId, colliderType);
            return DamageReceive(performerId, colliderType, damage);
        }

        public void Die(int performerId, int colliderType)
        {
            Debug.LogWarningFormat("{0} Die: Performer: {1}; Collider: {2}", name, performerId, (ColliderType)colliderType);
            // Subscribers receive, in this order: team, view id, performer, whether the hit
            // collider was the head, and DestroyType.HPSystem.
            Event(Message.Destroy, Team, ViewID, performerId, colliderType == (int)ColliderType.Head, DestroyType.HPSystem);

            if (!string.IsNullOrEmpty(layerOnDestroy))
            {
                gameObject.SetLayer(LayerMask.NameToLayer(layerOnDestroy));
            }

            if (Player.IsMine)
            {
                StaticType.UI.Reaction(Message.Result, ResultContext.PlayerDead, true);
            }

            // IsMine and IsLocal are checked separately. IsMine gates the death UI, while IsLocal
            // gates the network announcement and the respawn timer.
            if (Player.IsLocal)
            {
                StaticType.NetEventsDispatcher.Instance<INetEventsDispatcher>().RaiseEventAll(NetEvent.PlayerDead, ViewID, performerId);
                StartCoroutine(RespawnCoroutine());
            }

            if (aimingTargets != null)
            {
                foreach (var item in aimingTargets)
                {
                    item.Send();
                }
            }
        }

        /// <summary>
        /// Moves to the spawn pose and resets the processor. Layer, UI and the Respawn broadcast
        /// are handled later by RespawnComplete.
        /// </summary>
        public void RespawnReceive(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;
            Processor.Respawn();
        }

        public void RespawnComplete()
        {
            // Undoes the layer change from Die by putting the object on LocalPlayer when owned,
            // and on RemotePlayer otherwise.
            gameObject.SetLayer(Player.IsMine ? LayerMask.NameToLayer("LocalPlayer") : LayerMask.NameToLayer("RemotePlayer"));
            if (Player.IsMine)
            {
                StaticType.UI.Reaction(Message.ParameterChanged, SettingName.HP, HitPoints.current, HitPoints.Max);
                StaticType.UI.Reaction(Message.Result, false);
            }
            Event(Message.Respawn);
        }

        /// <summary>
        /// Applies the respawn locally first, then reports the same position and rotation to the
        /// hit-points container.
        /// </summary>
        private void Respawn(Transform point)
        {
            RespawnReceive(point.position, point.rotation);
            StaticType.HitPointsContainer.Instance<IHitPointsContainer>().Respawn(ViewID, point.position, point.rotation);
        }

        /// <summary>
        /// Waits 7 seconds after Die, then asks the respawn controller for a point for this team,
        /// passing 2f as given.
        /// </summary>
        private IEnumerator RespawnCoroutine()
        {
            yield return new WaitForSeconds(7f);
            Respawn(StaticType.RespawnController.Instance<IRespawnController>().GetPoint(Team, 2f));
        }

        /// <summary>
        /// Subscriber registration order sets the order in which Event notifies them: statistics,
        /// master, rank system, the camera when owned, then child handlers.
        /// </summary>
        private void Start()
        {
            AddSubscriber(StaticType.Statistics.Instance());
            AddSubscriber(StaticType.Master.Instance());
            AddSubscriber(StaticType.BattleRankSystem.Instance());
            if (Player.IsMine)
            {
                AddSubscriber(StaticType.MainCamera.Instance());
            }

            this.AddSubscriberFromChildren<IAnimatorHandler>(this);
            this.AddSubscriberFromChildren<ISoundSettings>(this);
            this.AddSubscriberFromChildren<IHitHandler>(this);
            this.AddSubscriberFromChildren<IUnitController>(this);

            // With no serialized colliders, the colliders are taken from the dependences in the
            // same order.
            if (colliders == null || colliders.Length == 0)
            {
                colliders = new Collider[colliderDependences.Length];
                for (int i = 0; i < colliderDependences.Length; i++)
                {
                    colliders[i] = colliderDependences[i].Collider;
                }
            }

            StaticType.CollidersContainer.Instance<ICollidersContainer>().AddCollidable(colliders, this);
            StaticType.HitPointsContainer.Instance<IHitPointsContainer>().Register(this);

            // AddSubscriber drops duplicates, so the animator system is added once even if an
            // earlier step already added it.
            if (GetComponent<AnimatorSystemBase>() != null)
            {
                AddSubscriber(GetComponent<AnimatorSystemBase>());
            }

            aimingTargets = GetComponentsInChildren<IAimingTarget>();
        }

        /// <summary>
        /// Each singleton is checked with Exists before it is touched, since it may already be gone
        /// when this object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (StaticType.Master.Exists())
            {
                StaticType.Master.RemoveSubscriber(this);
                StaticType.Master.Instance<IMaster>().RemoveHPSystem(this);
            }

            if (StaticType.CollidersContainer.Exists())
            {
                StaticType.CollidersContainer.Instance<ICollidersContainer>().RemoveCollidable(colliders);
            }

            if (StaticType.HitPointsContainer.Exists())
            {
                StaticType.HitPointsContainer.Instance<IHitPointsContainer>().UnRegister(this);
            }
        }

        /// <summary>
        /// Rebuilds colliders and dependences from the active child colliders only, then picks up
        /// the SettingsContainer on this object.
        /// </summary>
        public void Init()
        {
            colliders = GetComponentsInChildren<Collider>(false);
            colliderDependences = new ColliderDependence[colliders.Length];
            for (int i = 0; i < colliders.Length; i++)
            {
                var name = colliders[i].name;
                var damageFactor = 1f;
                // Factors come from an exact match on the collider's GameObject name: Head 10,
                // Hand and Foot 0.5, Rear 2, Left and Right 1.5, and Front or any other name 1.
                // For example, a collider named "Head (1)" gets 1.
                switch (name)
                {
                    case "Head":
                        damageFactor = 10;
                        break;
                    case "Hand":
                        damageFactor = 0.5f;
                        break;
                    case "Foot":
                        damageFactor = 0.5f;
                        break;
                    case "Front":
                        damageFactor = 1;
                        break;
                    case "Rear":
                        damageFactor = 2;
                        break;
                    case "Left":
                    case "Right":
                        damageFactor = 1.5f;
                        break;
                }
                colliderDependences[i] = new ColliderDependence(name, colliders[i], damageFactor);
            }

            container = GetComponent<SettingsContainer>();
        }
    }
}
