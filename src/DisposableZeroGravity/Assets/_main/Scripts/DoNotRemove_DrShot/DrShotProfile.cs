/*
 * Save data, configuration references and scene behaviours for a shooting game built on the same
 * profile framework. Weapon, unit and level data collections are owned by ProfileDrShot, which
 * loads and saves them by key. Their configuration lists live in ReferencesContainerDrShot, and
 * both classes are looked up by ReferenceType. At run time the controllers fetch a
 * ReferenceWeaponDrShot by weapon id and read angular speed, attack length and bullet speed from
 * its Settings. Clicking spawns bullet prefabs that fly forward and self-destruct, while a line
 * renderer draws or sweeps an aiming ray.
 */
namespace CyreLor.DRSHOT
{
    using CyreLor;
    using System.Collections.Generic;

    /// <summary>
    /// Per-weapon save data. It tracks a shot counter, persisted as "shots", and a Level that these
    /// methods never write to the dictionary.
    /// </summary>
    public class DataWeaponDrShot : DataSelectableObject
    {
        public ReferenceWeaponDrShot Reference { get { return (ReferenceWeaponDrShot)base.Reference; } }
        public long Shots { get; private set; }
        public long Level { get; private set; }

        /// <summary>
        /// Raises the level by one and calls Send after the change.
        /// </summary>
        public void Upgrade()
        {
            Level++;
            Send();
        }

        /// <summary>
        /// Adds to the running shot total; a negative argument lowers it. Send is called after the
        /// change.
        /// </summary>
        public void IncrementShots(int shots)
        {
            Shots += shots;
            Send();
        }

        public DataWeaponDrShot(string id, IReference reference) : base(id, reference) { }
        public DataWeaponDrShot(Dictionary<string, object> data) : base(data) { }

        /// <summary>
        /// Base fields are read first, then the shot count stored by Serialize under the same key.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            this.Shots = data.Extract<long>("shots");
        }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["shots"] = this.Shots;
            return data;
        }

    }

    /// <summary>
    /// Selectable weapon collection. Create gives new items the current item count as their id;
    /// with two weapons the next one gets "2".
    /// </summary>
    public class DataWeaponsDrShot : DataSelectableObjects
    {
        protected override ReferenceType ReferenceType { get { return ReferenceType.Weapons; } }
        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataWeaponDrShot(dictionary);
        }
        protected override Data Create(IReference reference)
        {
            return new DataWeaponDrShot(Items.Count.ToString(), reference);
        }
    }

    /// <summary>
    /// Unit save data adds no fields of its own; both serialization methods only delegate to the
    /// base class.
    /// </summary>
    public class DataUnitDrShot : Data
    {
        public DataUnitDrShot(string id, IReference reference) : base(id, reference) { }
        public DataUnitDrShot(Dictionary<string, object> data) : base(data) { }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }
    }

    /// <summary>
    /// Collection of unit data, registered under ReferenceType.Units.
    /// </summary>
    public class DataUnitsDrShot : DataCollection
    {
        protected override ReferenceType ReferenceType { get { return ReferenceType.Units; } }
        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataUnitDrShot(dictionary);
        }
        protected override Data Create(IReference reference)
        {
            return new DataUnitDrShot(Items.Count.ToString(), reference);
        }
    }

    /// <summary>
    /// Level save data with no fields of its own.
    /// </summary>
    public class DataLevelDrShot : Data
    {
        public DataLevelDrShot(string id, IReference reference) : base(id, reference) { }
        public DataLevelDrShot(Dictionary<string, object> data) : base(data) { }

        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
        }

        public override Dictionary<string, object> Serialize()
        {
            return base.Serialize();
        }
    }

    /// <summary>
    /// Levels are registered under ReferenceType.Scenes, which is the type that ProfileDrShot and
    /// ReferencesContainerDrShot use to return them.
    /// </summary>
    public class DataLevelsDrShot : DataCollection
    {
        protected override ReferenceType ReferenceType { get { return ReferenceType.Scenes; } }
        protected override Data Create(Dictionary<string, object> dictionary)
        {
            return new DataLevelDrShot(dictionary);
        }
        protected override Data Create(IReference reference)
        {
            return new DataLevelDrShot(Items.Count.ToString(), reference);
        }
    }

    /// <summary>
    /// Weapon configuration: a Settings block, read elsewhere for Speed, AngularSpeed and
    /// AttackLength, plus the resource path of the bullet prefab.
    /// </summary>
    [System.Serializable]
    public class ReferenceWeaponDrShot : ReferenceSelectableObject
    {
        [UnityEngine.SerializeField] private Settings settings = null;
        [UnityEngine.SerializeField] private string bulletPrefab = null;

        public string BulletPrefab { get { return bulletPrefab; } }
        public Settings Settings { get { return this.settings; } }

        public ReferenceWeaponDrShot(Dictionary<string, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Only settings are added here. bulletPrefab is neither written nor read by this pair of
        /// methods, so it keeps whatever the serialized field holds.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["settings"] = this.settings.Serialize();
            return data;
        }

        /// <summary>
        /// Settings are rebuilt from the nested "settings" dictionary. If no prefab path was
        /// loaded, one is derived from the id; for id "pistol" this gives
        /// "Prefabs/Weapons/pistol.pfb".
        /// </summary>
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            this.settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));

            if (Prefab.IsNullOrEmpty())
                Prefab = "Prefabs/Weapons/" + Id + ".pfb";
        }
    }

    /// <summary>
    /// Inspector-serialized list of weapon references exposed as the framework's IReference list.
    /// </summary>
    [System.Serializable]
    public class ReferenceWeaponsDrShot : ReferenceCollection
    {
        [UnityEngine.SerializeField] private List<ReferenceWeaponDrShot> items = null;

        /// <summary>
        /// Creates an empty backing list on first access, so Items is never null. The result comes
        /// from Convert over the backing list.
        /// </summary>
        public override List<IReference> Items
        {
            get
            {
                if (items == null)
                    items = new List<ReferenceWeaponDrShot>();
                return items.Convert<ReferenceWeaponDrShot>();
            }
        }
        /// <summary>
        /// Stores the given list itself as the backing list, with no conversion.
        /// </summary>
        public void SetList(List<ReferenceWeaponDrShot> list)
        {
            this.items = list;
        }
        /// <summary>
        /// Replaces the backing list with the given references converted to weapon references.
        /// </summary>
        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceWeaponDrShot>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceWeaponDrShot(dictionary);
        }
    }

    /// <summary>
    /// Unit configuration: settings, a move pattern and a boss flag, all three round-tripped
    /// through the dictionary.
    /// </summary>
    [System.Serializable]
    public class ReferenceUnitDrShot : Reference
    {
        [UnityEngine.SerializeField] private Settings settings = null;
        [UnityEngine.SerializeField] private UnitMovePattern movePattern = default;
        [UnityEngine.SerializeField] private bool isBoss = false;

        public Settings Settings { get { return this.settings; } }
        public UnitMovePattern MovePattern { get { return movePattern; } }
        public bool IsBoss { get { return this.isBoss; } }

        public ReferenceUnitDrShot(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["settings"] = this.settings.Serialize();
            data["isBoss"] = this.isBoss;
            data["movePattern"] = movePattern;
            return data;
        }

        /// <summary>
        /// Reads the same three keys that Serialize writes, after the base fields.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            this.settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));
            this.isBoss = dictionary.Extract<bool>("isBoss");
            movePattern = dictionary.Extract<UnitMovePattern>("movePattern");
        }
    }

    /// <summary>
    /// Unit counterpart of the weapon reference list: lazy empty list on read, direct assignment in
    /// SetList, conversion in Save.
    /// </summary>
    [System.Serializable]
    public class ReferenceUnitsDrShot : ReferenceCollection
    {
        [UnityEngine.SerializeField] private List<ReferenceUnitDrShot> items = null;

        public override List<IReference> Items
        {
            get
            {
                if (items == null)
                    items = new List<ReferenceUnitDrShot>();
                return items.Convert<ReferenceUnitDrShot>();
            }
        }
        public void SetList(List<ReferenceUnitDrShot> list)
        {
            this.items = list;
        }
        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceUnitDrShot>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceUnitDrShot(dictionary);
        }
    }

    /// <summary>
    /// Level configuration: settings, the boss id and the list of enemy ids. bossID starts as a
    /// single space until it is loaded.
    /// </summary>
    [System.Serializable]
    public class ReferenceLevelDrShot : Reference
    {
        [UnityEngine.SerializeField] private Settings settings = null;
        [UnityEngine.SerializeField] private string bossID = " ";
        [UnityEngine.SerializeField] private List<string> enemyIDList = null;


        public Settings Settings { get { return this.settings; } }

        public string BossID { get { return this.bossID; } }
        public List<string> EnemyIDList { get { return this.enemyIDList; } }

        public ReferenceLevelDrShot(Dictionary<string, object> dictionary) : base(dictionary) { }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["settings"] = this.settings.Serialize();
            data["enemyIDList"] = this.enemyIDList;
            data["bossID"] = this.bossID;
            return data;
        }

        /// <summary>
        /// The enemy list and boss id come straight from the dictionary, so whatever Extract
        /// returns for a missing key ends up in these fields.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> dictionary)
        {
            base.Deserealize(dictionary);
            this.settings = new Settings(dictionary.Extract<Dictionary<string, object>>("settings"));
            this.enemyIDList = dictionary.Extract<List<string>>("enemyIDList");
            this.bossID = dictionary.Extract<string>("bossID");
        }
    }

    /// <summary>
    /// Level counterpart of the weapon reference list, with the same lazy creation and conversion
    /// rules.
    /// </summary>
    [System.Serializable]
    public class ReferenceLevelsDrShot : ReferenceCollection
    {
        [UnityEngine.SerializeField] private List<ReferenceLevelDrShot> items = null;

        public override List<IReference> Items
        {
            get
            {
                if (items == null)
                    items = new List<ReferenceLevelDrShot>();
                return items.Convert<ReferenceLevelDrShot>();
            }
        }
        public void SetList(List<ReferenceLevelDrShot> list)
        {
            this.items = list;
        }
        public override void Save(List<IReference> list)
        {
            items = list.Convert<ReferenceLevelDrShot>();
        }

        public override IReference CreateItem(Dictionary<string, object> dictionary)
        {
            return new ReferenceLevelDrShot(dictionary);
        }
    }

    /// <summary>
    /// Projectile behaviour. On start it takes its speed from its weapon's settings, moves at that
    /// speed along its forward axis, and destroys itself after lifeTime seconds.
    /// </summary>
    public class BulletDrShot : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] private float lifeTime = 3f;
        [UnityEngine.SerializeField] private string weaponID = null;

        private ReferenceWeaponDrShot weapon = null;

        public string WeaponID { get { return this.weaponID; } }
        public float Speed { get; set; }

        // Use this for initialization
        void Start()
        {
            // The weapon is looked up by the id set in the inspector, so that id must match a
            // configured weapon.
            weapon = ExtensionsBase.GetRef<ReferenceWeaponDrShot>(CyreLor.ReferenceType.Weapons, WeaponID);
            Speed = weapon.Settings[SettingName.Speed].current;

            // Velocity is set once; after this the physics engine moves the bullet, and speed is
            // not re-read from settings.
            GetComponent<UnityEngine.Rigidbody>().velocity = (transform.forward) * (Speed);
            StartCoroutine(LifeTime(lifeTime));
        }

        private void OnTriggerEnter(UnityEngine.Collider collider)
        {
        }

        /// <summary>
        /// Coroutine that waits the given time and then destroys the whole game object, not just
        /// this component.
        /// </summary>
        private System.Collections.IEnumerator LifeTime(float time)
        {
            yield return new UnityEngine.WaitForSeconds(time);
            Destroy(this.transform.gameObject);
        }
    }

    //============================PlayerController==================================================
    public class PlayerControllerDrShot : MonoBehaviourBase, ISubscriber
    {
        [UnityEngine.SerializeField] private string weaponID = null;
        [UnityEngine.SerializeField] private UnityEngine.Transform weaponPoint = null;
        private ReferenceWeaponDrShot weapon = null;
        [UnityEngine.SerializeField] private float angularSpeed;
        private UnityEngine.GameObject gun;

        /// <summary>
        /// Current sweep sign: 1 moves toward maxAngle and -1 moves toward minAngle. Rotate flips
        /// it at each bound.
        /// </summary>
        private float direction = 1;
        private float minAngle = -90;
        private float maxAngle;
        private UnityEngine.Vector3 eulerAngles;

        public string WeaponID { get { return this.weaponID; } }

        public string Description { get => ""; set {} }

        /// <summary>
        /// Reads the angular speed from the weapon settings, overwriting the inspector value, then
        /// instantiates the weapon prefab under weaponPoint. Passing false keeps the prefab's local
        /// transform values rather than its world pose.
        /// </summary>
        private void CreateModels()
        {
            weapon = ExtensionsBase.GetRef<ReferenceWeaponDrShot>(CyreLor.ReferenceType.Weapons, WeaponID);

            angularSpeed = (float)weapon.Settings[SettingName.AngularSpeed];
            UnityEngine.GameObject gun = Instantiate(ResourcesLoader.Load<UnityEngine.GameObject>(weapon.Prefab));
            gun.transform.SetParent(weaponPoint, false);
        }

        /// <summary>
        /// Advances the x angle by speed times frame time in the current direction, clamps it at
        /// the bound it crossed and reverses. For example, at 60 per second with deltaTime 0.5 and
        /// direction -1, an angle of -80 would reach -110, so it is set to -90 and the sweep turns
        /// back.
        /// </summary>
        private void Rotate(float speed)
        {
            eulerAngles.x += speed * direction * UnityEngine.Time.deltaTime;

            if (eulerAngles.x > maxAngle)
            {
                direction = -direction;
                eulerAngles.x = maxAngle;
            }
            if (eulerAngles.x < minAngle)
            {
                direction = -direction;
                eulerAngles.x = minAngle;
            }
            weaponPoint.localEulerAngles = eulerAngles;
        }
        // Use this for initialization
        void Start()
        {
            // Registers for profile messages; without this, CreateModels never runs.
            StaticType.ProfileCommon.AddSubscriber(this);
        }

        // Update is called once per frame
        void Update()
        {
            // Runs every frame even before the profile has loaded, using the inspector
            // angularSpeed until CreateModels replaces it.
            Rotate(angularSpeed);
        }

        public void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.ProfileLoaded)
                CreateModels();
        }

        /// <summary>
        /// Unregisters so the profile does not keep a reference to a destroyed controller.
        /// </summary>
        void OnDestroy()
        {
            StaticType.ProfileCommon.RemoveSubscriber(this);
        }

    }
    //============================WeaponController==================================================

    public class WeaponControllerDrShot : MonoBehaviourBase
    {
        [UnityEngine.SerializeField] private string weaponID = null;
        [UnityEngine.SerializeField] private UnityEngine.Transform bulletPoint = null;
        public UnityEngine.LineRenderer ray; 
        private ReferenceWeaponDrShot weapon = null;
        private BulletDrShot bullet;

        private float angularSpeed;
        private float angle;
        private float rayLength = 1;

        public string WeaponID { get { return this.weaponID; } }
        //----METHOD-----
        private void initialData()
        {
            // All weapon values are read once at start; later changes to the reference are not
            // picked up.
            weapon = ExtensionsBase.GetRef<ReferenceWeaponDrShot>(CyreLor.ReferenceType.Weapons, WeaponID);
            angularSpeed = (float)weapon.Settings[SettingName.AngularSpeed];
            rayLength = weapon.Settings[SettingName.AttackLength].current;
            UnityEngine.Debug.Log("rayLength" + rayLength);
            RayStartPosition();
        }

        // Use this for initialization
        void Start()
        {
            initialData();
        }

        // Update is called once per frame
        void Update()
        {
            // GetMouseButtonDown is true only on the frame the button goes down, so holding the
            // button fires just once.
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                Fire();
            }
        }

        /// <summary>
        /// Puts the ray's first point at the origin and its second point rayLength along the
        /// forward axis.
        /// </summary>
        private void RayStartPosition()
        {
            ray.SetPosition(0, UnityEngine.Vector3.zero);
            UnityEngine.Vector3 endPos = UnityEngine.Vector3.forward * rayLength;
            ray.SetPosition(1, endPos);
        }

        /// <summary>
        /// The bullet prefab comes from the weapon reference and is given bulletPoint's world
        /// position and rotation; its own Start then sets its velocity.
        /// </summary>
        private void Fire()
        {
            UnityEngine.GameObject bullet = Instantiate(ResourcesLoader.Load<UnityEngine.GameObject>(weapon.BulletPrefab));
            bullet.transform.SetPositionAndRotation(bulletPoint.position, bulletPoint.rotation);
        }
    }

    /// <summary>
    /// Sweeps an aiming ray from this object while the mouse button is held, using the weapon's
    /// angular speed and attack length.
    /// </summary>
    public class WeaponLogicScript : MonoBehaviourBase
    {
        [UnityEngine.SerializeField] private string weaponID = null;
        public UnityEngine.LineRenderer ray;
        private ReferenceWeaponDrShot weapon = null;
        private BulletDrShot bullet;

        private float angularSpeed;
        private float angle;
        private float rayLength = 1;

        public string WeaponID { get { return this.weaponID; } }
        //----METHOD-----
        void Start()
        {
            initialData();
        }

        private void CreateModels()
        {
            UnityEngine.GameObject gun;
            gun = Instantiate(ResourcesLoader.Load<UnityEngine.GameObject>(weapon.Prefab));
        }

        // Update is called once per frame
        void Update()
        {
            if (UnityEngine.Input.GetMouseButton(0))
            {
                RayMove();
            }
        }

        /// <summary>
        /// The initial ray points horizontally away from the side the object sits on. Mathf.Sign
        /// returns 1 for zero or positive x and -1 for negative x, so an object at x = 5 with
        /// length 10 gets its end point at x = -5.
        /// </summary>
        private void RayStartPosition()
        {
            ray.SetPosition(0, this.transform.position);
            UnityEngine.Vector3 endPos = this.transform.position - UnityEngine.Mathf.Sign(this.transform.position.x) * new UnityEngine.Vector3(rayLength, 0, 0);
            ray.SetPosition(1, endPos);
        }
        [UnityEngine.SerializeField] private float x;
        [UnityEngine.SerializeField] private float y;
        [UnityEngine.SerializeField] private int znak = 1;
        /// <summary>
        /// Turns elapsed hold time into an angle and folds it so x stays non-negative. For example,
        /// with angularSpeed 2 and angle 1 the phase is 2 radians, giving x = -0.42 and y = -0.91,
        /// and x is mirrored to 0.42. When the phase passes π, both signs flip and angle restarts
        /// at 0, so the sweep begins again.
        /// </summary>
        private void RayMove()
        {
            angle += UnityEngine.Time.deltaTime;
            x = UnityEngine.Mathf.Cos(angle * angularSpeed);
            y = -UnityEngine.Mathf.Sin(angle * angularSpeed);

            if (x < 0 && y < 0)
                x = -x;
            else if (x < 0 && y > 0)
            {
                y = -y;
                x = -x;
                angle = 0;
            }
            // As in RayStartPosition, the sign of the object's x mirrors the whole offset, so
            // objects on opposite sides sweep in mirror image.
            UnityEngine.Vector3 endPos = this.transform.position - UnityEngine.Mathf.Sign(this.transform.position.x) * new UnityEngine.Vector3(x * rayLength, y * rayLength, 0);
            ray.SetPosition(1, endPos);

        }
        /// <summary>
        /// Loads the weapon by id, caches the angular speed and ray length, then places the ray in
        /// its start position. This must run before RayMove, which relies on these values.
        /// </summary>
        private void initialData()
        {
            weapon = ExtensionsBase.GetRef<ReferenceWeaponDrShot>(CyreLor.ReferenceType.Weapons, WeaponID);
            angularSpeed = (float)weapon.Settings[SettingName.AngularSpeed];
            rayLength = weapon.Settings[SettingName.AttackLength].current;
            UnityEngine.Debug.Log("rayLength" + rayLength);
            RayStartPosition();
        }
    }

    /// <summary>
    /// Profile for this game that owns the weapon, unit and level collections alongside the base
    /// profile's own collections.
    /// </summary>
    public class ProfileDrShot : ProfileBase
    {
        private DataWeaponsDrShot weapons = new DataWeaponsDrShot();
        private DataUnitsDrShot units = new DataUnitsDrShot();
        private DataLevelsDrShot scenes = new DataLevelsDrShot();
        protected override List<DataCollection> GetCollections()
        {
            var list = base.GetCollections();
            list.Add(weapons);
            list.Add(units);
            list.Add(scenes);
            return list;
        }

        /// <summary>
        /// Each collection loads from its own key after the base data, and Loaded is called last,
        /// once all three are filled.
        /// </summary>
        public override void Deserealize(Dictionary<string, object> data)
        {
            base.Deserealize(data);
            weapons.Load("weapons", data);
            units.Load("units", data);
            scenes.Load("scenes", data);
            Loaded();
        }

        public override Dictionary<string, object> Serialize()
        {
            var data = base.Serialize();
            data["weapons"] = weapons.Serialize();
            data["units"] = units.Serialize();
            data["scenes"] = scenes.Serialize();
            return data;
        }

        /// <summary>
        /// Returns the owned collection for each of the three types, or null if T does not match;
        /// other types are passed to the base profile.
        /// </summary>
        public override T GetDatas<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Weapons:
                    return weapons as T;
                case ReferenceType.Units:
                    return units as T;
                case ReferenceType.Scenes:
                    return scenes as T;
                default:
                    return base.GetDatas<T>(type);
            }
        }
    }

    /// <summary>
    /// Holds the inspector-assigned reference lists and returns them by ReferenceType, falling back
    /// to the base container for other types.
    /// </summary>
    public class ReferencesContainerDrShot : ReferencesContainerBase
    {
        [UnityEngine.SerializeField] private ReferenceWeaponsDrShot weapons = null;
        [UnityEngine.SerializeField] private ReferenceUnitsDrShot units = null;
        [UnityEngine.SerializeField] private ReferenceLevelsDrShot scenes = null;

        public override T GetRefs<T>(ReferenceType type)
        {
            switch (type)
            {
                case ReferenceType.Scenes:
                    return scenes as T;
                case ReferenceType.Units:
                    return units as T;
                case ReferenceType.Weapons:
                    return weapons as T;
                default:
                    return base.GetRefs<T>(type);
            }
        }

    }
}
