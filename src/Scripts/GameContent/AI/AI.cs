/*
 * Runs one bot by working through queued AI actions and turning targets into movement axes on its
 * PController. Actions are registered per AIStatus into AIBehaviour groups. Update picks the group
 * for the current status, seeds a queue with its priority action and calls Process on the head of
 * the queue each frame until EndAction removes it. Actions steer through MoveToPoint, which
 * follows a short navigation path that is recomputed on a timer, or through Follow, which steers
 * straight or via one path point and reports arrival. The constructor runs Start, which caches the
 * transform, speed and PController taken from ColliderInfo.
 */
using CyreLor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
namespace CyreLor.BOTS
{
    [System.Serializable]
    public  class AI : IAI, ISender
    {
        [SerializeField]
        private AIStatus status;
        [SerializeField]
        private NavMeshAgent agent;
        [SerializeField]
        AIAction action;
        [SerializeField]
        private PController owner;
        [SerializeField]
        private Clamper speed;
        /// <summary>
        /// Compared squared in Follow: non-main bots stop steering inside it, and main bots use it,
        /// scaled, as the arrival radius.
        /// </summary>
        [SerializeField]
        private float attackDistance = 10f;
        [SerializeField]
        private float minimalDistance = 3f;
        [SerializeField]
        private PController pController;
        public bool Enabled { get => enabled; set => enabled = value; }
        /// <summary>
        /// Resolved in Start and used by Follow; MoveToPoint fetches its own navigation instance on
        /// each path refresh.
        /// </summary>
        INavigation navigation;
        /// <summary>
        /// Last target given to Follow, drawn by OnDrawGizmosSelected.
        /// </summary>
        Vector3 point;
        protected bool findEnemy;
        bool enabled = true;
        bool ownerIsNotNull;
        protected bool main;
        float searchDistance = 20;
        public float SearchDistance { get => searchDistance; set => searchDistance = value; }
        public GameObject GameObject { get; set; }
        private bool neutral;
        public bool Neutral { get => neutral;
            set {
                neutral = value;
            }
        }
        
        public Transform MainTarget { get; set; }
        public PController PController => pController;

        AIActionBase currentAction;
        private Collider collider;
        public Collider Collider { get => collider; set => collider = value; }
       
        /// <summary>
        /// dir is the XZ offset from the controller to the target; direction is the steering vector
        /// kept between Follow calls. Neither has its y written, so both stay flat.
        /// </summary>
        Vector3 dir;
        Vector3 direction;
        Vector3 wayPosition;
        protected AnimatorSystemBase animatorSystem;
        public int AgressionCount { get; set; }
        /// <summary>
        /// One AIBehaviour per status, created lazily by AddAction; Update does nothing while this
        /// is null.
        /// </summary>
        Dictionary<AIStatus, AIBehaviour> aiBehaviour;
        /// <summary>
        /// Created by SetCurrentBehavior; its first element is the action Update runs.
        /// </summary>
        private List<AIActionBase> actionsQueue;
        private AIBehaviour currentBehaviour;
        public ColliderInfo ColliderInfo { get; set; }

        private SettingsContainer settingsContainer;

        /// <summary>
        /// Start runs before the dispatcher is fetched, so the Owner setter, which calls the
        /// dispatcher, needs construction to have finished.
        /// </summary>
        public AI(GameObject gameObject)
        {
            GameObject = gameObject;
            Start();
            aIDispacther = ExtensionsBase.Instance<IAIDispacther>(StaticType.AIDispatcher);
        }

        public bool Main
        {
            get => main;
            set {
                
                main = value;
            }
        }
        /// <summary>
        /// Tells the dispatcher the old and new team, with -1 for no owner, then destroys any
        /// NavMeshAgent so the Agent getter builds a fresh one. With no owner the axes are zeroed;
        /// otherwise the bot is flattened to y = 0. A neutral bot moves at a quarter of the minimum
        /// speed, e.g. min 8 gives 2.
        /// </summary>
        public PController Owner { get => owner;
            set {
                aIDispacther.SetOwner(owner == null? -1 : owner.Team, value==null? -1:value.Team, this);
                owner = value;
                if(agent!=null)
                    GameObject.Destroy(agent);
                if (owner == null)
                {
                    pController.SetAxis(0, 0);
                }
                else
                {
                    if (transform == null)
                        transform = GameObject.transform;
                    Vector3 p = transform.position;
                    p.y = 0;
                    transform.position = p;
                }
                Neutral = this.owner == null;
                speed.current = Neutral ? speed.min / 4: speed.min;
            }
        }
        /// <summary>
        /// Setting this also zeroes minimalDistance.
        /// </summary>
        public float AttackDistance
        {
            get => attackDistance; set
            {
                attackDistance = value;
                minimalDistance = 0;
            }
        }

        public int Team => 0;

        /// <summary>
        /// Adds and tunes the agent on first access, copying speed.current at that moment, so a
        /// speed change reaches the agent only after Owner destroys it and this getter rebuilds it.
        /// </summary>
        public NavMeshAgent Agent
        {
            get
            {
                if (agent == null)
                {
                    agent = GameObject.GetOrAdd<NavMeshAgent>();

                    agent.speed = speed.current;
                    agent.angularSpeed = 1000;
                    agent.acceleration = 30f;
                    agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                    
                }
                return agent;
            }
        }

        /// <summary>
        /// Found once from the parent hierarchy and cached.
        /// </summary>
        public PlayerCrowd Player
        {
            get
            {
                if (player == null)
                {
                    player = GameObject.GetComponentInParent<PlayerCrowd>();
                }
                return player;
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GameObject.GetComponentInChildren<T>();
        }

        public string Description { get => "[AI] "; set { } }

        /// <summary>
        /// Countdown that MoveToPoint decrements by frame time; the path is recomputed when it
        /// drops below zero.
        /// </summary>
        Clamper pathTimer = new Clamper(2, 4);
        private List<ISubscriber> subscribers;

        public List<ISubscriber> Subscribers { get
            {
                if (subscribers == null)
                {
                    subscribers = new List<ISubscriber>();
                }
                return subscribers;
            }
        }

        /// <summary>
        /// Null is logged and rejected and duplicates are ignored, so Event reaches each subscriber
        /// once per message.
        /// </summary>
        public void AddSubscriber(ISubscriber subscriber)
        {
            if (subscriber == null)
            {
                Debug.LogErrorFormat("Subscriber is null! {0}", Description);
                return;
            }
            if (Subscribers.Contains(subscriber))
                return;
            Subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            Subscribers.Remove(subscriber);
        }

        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < Subscribers.Count; i++)
            {
                Subscribers[i].Reaction(message, parameters);
            }
        }

        /// <summary>
        /// Actions are grouped by status; the first action for a status creates its AIBehaviour.
        /// </summary>
        public void AddAction(AIStatus status, AIActionBase action)
        {
            if (action == null)
            {
                Debug.LogError("Action is null for [" + status + "] action " + action + " to " + GameObject.name, GameObject);
                return;
            }
            if (aiBehaviour == null)
            {
                aiBehaviour = new Dictionary<AIStatus, AIBehaviour>();
            }
            AIBehaviour AIBehaviour = null;
            if (!aiBehaviour.TryGetValue(status, out AIBehaviour))
            {
                AIBehaviour = new AIBehaviour(status);
                aiBehaviour.Add(status, AIBehaviour);
            }
            AIBehaviour.AddAction(action);
        }

        /// <summary>
        /// Removes the action from the queue and from the behaviour of the current status. When a
        /// Follow ends, a new Search is queued; it looks for enemies only if the bot is owned, its
        /// crowd has at least AgressionCount members and the last search set findEnemy, e.g. Count
        /// 12 against AgressionCount 10.
        /// </summary>
        public virtual void EndAction(AIActionBase action)
        {
            actionsQueue.Remove(action);
            aiBehaviour[status].RemoveAction(action);

            if (action.ActionType == AIAction.Follow)
            {
                AddAction(AIStatus.Calmness, ActionsFactory.CreateSearch(!Neutral && Player.Count >= AgressionCount && findEnemy, 0.01f,this));
            }

        }
        protected Transform transform;
        
        public Transform Transform => transform;
        public void Awake()
        {

        }
        private List<Transform> spawns;
        /// <summary>
        /// ColliderInfo must be read first because settings, speed, PController and the animator
        /// all come from it.
        /// </summary>
        public void Start()
        {
            navigation = ExtensionsBase.Instance<INavigation>(StaticType.Navigation);
            ColliderInfo = this.GetComponent<ColliderInfo>();
            Collider = GameObject.GetComponent<Collider>();
            settingsContainer = ColliderInfo.SettingsContainer;
            speed = settingsContainer.GetSetting(SettingName.Speed);
            speed.current = Neutral ? speed.min/4 : speed.min;
            pController = ColliderInfo.PController;
            animatorSystem = ColliderInfo.PController.AnimatorSystem;
            pathTimer.Reset();
            Event(Message.Button, ButtonKey.Tab, ButtonMode.Down);
            Event(Message.Button, ButtonKey.Walk, ButtonMode.Down);
            transform = GameObject.transform;
        }

        /// <summary>
        /// A null behaviour leaves currentBehaviour null, so Update tries again on the next frame.
        /// </summary>
        private void SetCurrentBehavior(AIBehaviour behavior)
        {
            currentBehaviour = behavior;
            if (currentBehaviour == null)
                return;
            if (actionsQueue == null)
            {
                actionsQueue = new List<AIActionBase>();
            }
            actionsQueue.Add(currentBehaviour.PriorityAction);
        }

        /// <summary>
        /// Returns false here; subclasses override it to queue their own actions.
        /// </summary>
        public virtual bool Search(bool enemy)
        {
            return false;
        }

        public List<Transform> Spawns
        {
            get=>spawns;
            set => spawns = value;
        }

        public virtual void OnDestroy()
        {

        }

        AIBehaviour GetBehaviour(AIStatus status)
        {
            if (aiBehaviour == null)
                return null;
            AIBehaviour behavior = null;
            aiBehaviour.TryGetValue(status, out behavior);
            return behavior;
        }
        public void Init()
        {
        }

        IAIDispacther aIDispacther;
        private PlayerCrowd player;

        /// <summary>
        /// The first frame with behaviours only selects the behaviour for the current status and
        /// returns; actions start processing on a later frame.
        /// </summary>
        public void Update()
        {
            if (!enabled)
                return;
            if (aiBehaviour == null)
            {
                return;
            }
            if (currentBehaviour == null)
            {
                SetCurrentBehavior(GetBehaviour(status));
                return;
            }
            // When the queue is empty the priority action is queued again and the frame is
            // skipped, so the bot falls back to it.
            if (currentAction == null || currentAction.Ended)
            {
                if (actionsQueue.Count == 0)
                {
                    if (currentBehaviour.PriorityAction != null)
                        actionsQueue.Add(currentBehaviour.PriorityAction);
                    return;
                }
                currentAction = actionsQueue[0];
                action = currentAction.ActionType;
            }
            currentAction.Process();
        }

        /// <summary>
        /// Resets the queue, the behaviour's actions and the running action, so Update picks a new
        /// head next time.
        /// </summary>
        public void ClearActions()
        {
            if(actionsQueue!=null)
                actionsQueue.Clear();
            if (currentBehaviour != null)
                currentBehaviour.ClearActions();
            currentAction = null;
        }

        public List<Vector3> Path { get => path; set => path = value; }

        int index = 0;
        List<Vector3> path;
        /// <summary>
        /// Draws the stored path with the segment ending at index in yellow, then the last Follow
        /// target.
        /// </summary>
        public void OnDrawGizmosSelected()
        {
            if (path != null)
            {
                for (int i = 1; i < path.Count; i++)
                {
                    
                    Gizmos.color = i == index?Color.yellow : Color.cyan;
                    Gizmos.DrawLine(path[i], path[i-1]);
                    Gizmos.DrawWireSphere(path[i], 0.125f);
                }
            }
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(point, 0.1f);
           if(transform!=null)
                UnityEngine.Debug.DrawLine(transform.position,  point, Color.yellow);

        }
        /// <summary>
        /// Every timer expiry this writes up to three waypoints into way, starting just above the
        /// bot, and restarts at index 0. Waypoints already within stopDistance are skipped. Once
        /// all are used, wayCount becomes 0 and the bot steers straight at the given point. The
        /// world direction is turned into local axes for PController.
        /// </summary>
        public bool MoveToPoint(Vector3 point, float stopDistance)
        {
            pathTimer.current -= Time.deltaTime;
            if (pathTimer.current < 0)
            {

                wayCount = ExtensionsBase.Instance<INavigation>(StaticType.Navigation)
                    .GetWayNonAlloc(transform.position + Vector3.up * 0.1f, point, this, way);
                index = 0;

                pathTimer.Refresh();

            }
            if (way != null && index < wayCount)
            {
                point = way[index];
                // Skips waypoints the bot already stands on, e.g. with stopDistance 1 and
                // waypoints 0.5 and 4 units away, it targets the second.
                while (Vector3.Distance(point, transform.position) <= stopDistance)
                {
                    index++;
                    if (index >= wayCount)
                    {
                        wayCount = 0;
                        break;

                    }
                    point = way[index];
                }
            }


            


            AimintToPoint(point);
            float distance=Vector3.Distance(transform.position, point);
            Vector3 dir = Vector3.zero;
            if (distance> stopDistance)
            {
                dir = (point - transform.position).normalized;
                // Local axes are relative to facing: a target straight behind gives z = -1.
                dir = transform.InverseTransformDirection(dir);
            }

            pController.SetAxis(dir.x, dir.z);
            // After the waypoint loop, this is true when the last waypoint is reached or when the
            // bot is within stopDistance of the target while following no path.
            return distance <= stopDistance;
        }

        /// <summary>
        /// Fixed three-slot buffer filled by GetWayNonAlloc; wayCount holds how many slots are
        /// valid.
        /// </summary>
        Vector3[] way = new Vector3[3];
        int wayCount;
        /// <summary>
        /// Works on squared XZ distance. A non-main bot stops inside attackDistance, switches its
        /// collider off between 20 and 40 units and back on within 20 units. Beyond 40 units with
        /// the owner flag set, it is handed back as neutral and returns true. A main bot steers
        /// along the path and returns true inside attackDistance·√1.2, e.g. about 10.95 for 10.
        /// </summary>
        public bool Follow(Vector3 point)
        {
            this.point = point;
            var pos = pController.position;
            dir.x = point.x - pos.x;
            dir.z = point.z - pos.z;
            var magnitude = GetSqrMagniture(dir);
            if (!main)
            {
                if (magnitude > attackDistance * attackDistance)
                {
                    direction.x = dir.x;
                    direction.z = dir.z;
                }
                else
                {
                    direction.x = 0;
                    direction.z = 0;
                }
                if (magnitude > 1600)
                {

                    if (ownerIsNotNull)
                    {
                        Owner.ColliderInfo.Player.SetNeutral(this);
                        return true;
                    }
                }
                else if (magnitude > 400)
                {
                    if (!neutral && collider.enabled)
                        collider.enabled = false;
                }
                else
                if (!neutral && !collider.enabled)
                {
                    collider.enabled = true;
                }
            }
            else
            {
                
                var count = navigation.GetWayNonAlloc(pos, point, this, way);
                // Fewer than two points gives no intermediate waypoint, so the bot steers straight
                // at the target.
                if (way == null || count<2)
                {
                    direction.x = dir.x;
                    direction.z = dir.z;
                }

                else
                {
                    // Index 1 is the first point after the path's start.
                    direction.x = way[1].x - pos.x;
                    direction.z = way[1].z - pos.z;
                }
            }          
            float x = direction.x;
            float z = direction.z;
            // Guards the normalisation below against dividing by zero.
            if (x == 0 && z == 0)
                pController.SetAxis(x, z);
            else
            {
                float magn = Mathf.Sqrt(x * x + z * z);
                pController.SetAxis(x/magn, z/magn);
            }
            if (magnitude < attackDistance * attackDistance *1.2f && main)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores y, so height differences never affect distance checks.
        /// </summary>
        private float GetSqrMagniture(Vector3 vector)
        {
            float x = vector.x;
            float z = vector.z;
            return x * x + z * z;
        }

        /// <summary>
        /// Sends subscribers an Aiming message with a ray from the bot toward the point.
        /// </summary>
        public void AimintToPoint(Vector3 point)
        {
            Ray ray = new Ray(transform.position, point-transform.position);

            Event(Message.Aiming, ray, point);
        }
    }
    
}
