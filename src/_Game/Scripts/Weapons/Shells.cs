/*
 * Spawns shells. It listens on the Master channel for ShellRequest, unpacks the spawn data and
 * calls the public Create. That method instantiates the prefab with the given id from the shells
 * array that GetResources exposes. It then builds a flight object matching the ShellBehavior's
 * Type, passes it with the settings to ShellBehavior.Init, and sets the team and performer.
 * Instance finds the scene's Shells on first access and caches it.
 */
using UnityEngine;

namespace CyreLor.WEAPONS
{
    public class Shells : ResourcesContainer, ISubscriber
    {
        private static Shells instance;
        public static Shells Instance
        {
            get
            {
                if (instance == null)
                {
                    // Returns null if the scene has no Shells.
                    instance = FindObjectOfType<Shells>();
                }
                return instance;
            }
        }

        [SerializeField]
        private ShellResource[] shells;

        public string Description { get => name; set => name = value; }

        private void Start()
        {
            this.AddSubscriber(StaticType.Master, this);
        }

        private void OnDestroy()
        {
            this.RemoveSubscriber(StaticType.Master, this);
        }

        protected override IResource[] GetResources()
        {
            // ShellResource[] converts to IResource[] through C# array covariance.
            IResource[] allResources = shells;
            return allResources;
        }

        public void Reaction(Message type, params object[] parameters)
        {
            if (type == Message.ShellRequest)
            {
                // The ints, in order, are the prefab id, the performer id and the team; the first
                // Vector3 is the spawn position and the second is the target point.
                Create(
                    parameters.Get<int>(0),
                    parameters.Get<int>(1),
                    parameters.Get<Vector3>(0),
                    parameters.Get<Quaternion>(0),
                    parameters.Get<Transform>(0),
                    parameters.Get<Vector3>(1),
                    parameters.Get<Vector3[]>(0),
                    parameters.Get<Settings>(0),
                    parameters.Get<int>(2));
            }
        }

        /// <summary>
        /// Only Missile, Grenade and PhysicsGrenade are handled. Any other type leaves shell null,
        /// and the Init call then throws.
        /// </summary>
        private Shell Create(ShellType type, Rigidbody rigidbody, Transform target, Vector3 point, Vector3[] trajectory, Settings settings)
        {
            Shell shell = null;
            switch (type)
            {
                case ShellType.Missile:
                    shell = new Missile();
                    break;

                case ShellType.Grenade:
                    shell = new Grenade();
                    break;
                case ShellType.PhysicsGrenade:
                    shell = new PhysicsGrenade();
                    break;
            }
            shell.Init(rigidbody, target, point, trajectory, settings);
            return shell;
        }

        public ShellBehavior Create(int id, int performerId, Vector3 position, Quaternion rotation, Transform target, Vector3 point, Vector3[] trajectory, Settings settings, int team)
        {
            var item = Instantiate(id, position, rotation, null);
            // An unknown id logs in red and returns null; the message path ignores the return
            // value.
            if (item == null)
            {
                ColoredDebug.Log($"Shell [{id}] does not exist!", null, "red");
                return null;
            }
            ColoredDebug.Log($"Shell [{id}] exists!", null, "green");
            var shell = item.GetComponent<ShellBehavior>();
            // The flight object uses the prefab's own Type and Rig.
            shell.Init(settings, Create(shell.Type, shell.Rig, target, point, trajectory, settings));
            shell.Team = team;
            shell.PerformerId = performerId;
            return shell;
        }
    }
}
