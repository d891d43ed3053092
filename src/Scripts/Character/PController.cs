/*
 * Base for player and bot characters. The movement axis comes either from input messages through
 * Reaction or from an AI through SetAxis. CalculateMovement turns the axis into a horizontal
 * velocity scaled by the Speed setting, and Move writes that velocity to the Rigidbody while
 * keeping its vertical velocity. Component references are looked up on first access and cached.
 * The class also relays messages to its own subscribers as an animator handler. Speed is only
 * loaded in Start, so movement code needs Start to have run first.
 */
using System.Collections.Generic;
using CyreLor.BOTS;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Основа управления персонажем: ось движения (от Input или от AI), скорость из SettingsContainer, аниматор.
    /// </summary>
    public abstract class PController : MonoBehaviour, IUnitController, IAnimatorHandler
    {
        [SerializeField] protected bool isMine;
        [SerializeField] protected AnimatorSystemBase animatorSystem;

        protected new Rigidbody rigidbody;
        /// <summary>
        /// Clamper from SettingsContainer, fetched in Start unless a subclass set it earlier; Speed
        /// reads and writes its current value.
        /// </summary>
        protected Clamper speed;
        protected Vector3 axis;
        /// <summary>
        /// Last computed velocity, kept between frames so that a character that cannot stop keeps
        /// moving in the old direction.
        /// </summary>
        protected Vector3 movement;
        protected Vector3 velocity;
        protected IAI ai;

        private SettingsContainer settingsContainer;
        private ColliderInfo colliderInfo;
        private INetPlayer netPlayer;
        private int? team;
        private readonly List<ISubscriber> subscribers = new List<ISubscriber>();

        public virtual bool IsMine { get => isMine; set => isMine = value; }

        /// <summary>Команда: заданная, иначе команда его сетевого игрока (INetPlayer.TeamID).</summary>
        public int Team { get => team ?? (NetPlayer != null ? NetPlayer.TeamID : 0); set => team = value; }

        /// <summary>Может ли персонаж остановиться, когда ось нулевая; иначе продолжает идти в последнюю сторону.</summary>
        public bool CanStop { get; set; } = true;

        public bool Enabled { get => enabled; set => enabled = value; }

        public IAI AI { get => ai; set => ai = value; }

        public Vector3 position => transform.position;

        public Transform Transform => transform;

        public virtual GameObject Model => gameObject;

        public float Speed { get => speed.current; set => speed.current = value; }

        public Rigidbody Rigidbody
        {
            get
            {
                if (rigidbody == null)
                    rigidbody = GetComponent<Rigidbody>();
                return rigidbody;
            }
        }

        public AnimatorSystemBase AnimatorSystem
        {
            get
            {
                if (animatorSystem == null)
                    animatorSystem = GetComponent<AnimatorSystemBase>();
                return animatorSystem;
            }
        }

        public SettingsContainer SettingsContainer
        {
            get
            {
                if (settingsContainer == null)
                    settingsContainer = GetComponent<SettingsContainer>();
                return settingsContainer;
            }
        }

        /// <summary>Сетевой игрок этого персонажа (его ViewID - id исполнителя выстрелов).</summary>
        protected INetPlayer NetPlayer
        {
            get
            {
                if (netPlayer == null)
                    netPlayer = GetComponent<INetPlayer>();
                return netPlayer;
            }
        }

        public ColliderInfo ColliderInfo
        {
            get
            {
                if (colliderInfo == null)
                    colliderInfo = GetComponent<ColliderInfo>();
                return colliderInfo;
            }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
            if (speed == null)
                speed = SettingsContainer.GetSetting(SettingName.Speed);
        }

        protected virtual void Update()
        {
            // The AI, if assigned, is ticked once per frame and steers the character through
            // SetAxis, as the AI actions do.
            if (ai != null)
                ai.Update();
        }

        /// <summary>Ось движения в плоскости XZ (-1..1).</summary>
        public void SetAxis(float x, float z)
        {
            axis.x = x;
            axis.z = z;
        }

        /// <summary>Управляется ли персонаж вводом игрока.</summary>
        public void SetControlled(bool controlled)
        {
            // Subscribing to the global input makes Reaction receive Message.Axis. Unsubscribing
            // leaves the axis at its last value until something calls SetAxis.
            if (controlled)
                StaticType.Input.AddSubscriber(this);
            else
                StaticType.Input.RemoveSubscriber(this);
        }

        protected virtual void CalculateMovement()
        {
            // With CanStop false and no input, the previous movement stays, so the character keeps
            // going the same way at the same speed.
            if (axis.x == 0 && axis.z == 0 && !CanStop)
                return;
            // Normalizing keeps diagonal moves no faster than straight ones: axis (1, 0, 1) at
            // speed 5 gives about (3.54, 0, 3.54).
            movement = axis.normalized * speed.current;
        }

        protected virtual void Move(float deltaTime)
        {
            CalculateMovement();
            Vector3 current = Rigidbody.velocity;
            // Keeping the current vertical velocity lets falling continue while input sets only
            // the horizontal part.
            movement.y = current.y;
            Rigidbody.velocity = movement;
        }

        protected virtual void Gravity(float deltaTime)
        {
            // Kinematic bodies are moved by code, so no gravity is added to them.
            if (Rigidbody.isKinematic)
                return;
            Vector3 current = Rigidbody.velocity;
            // Adds 9.81 times the frame time to the downward speed; for example, a 0.02 s step
            // lowers the y velocity by about 0.196.
            current.y -= 9.81f * deltaTime;
            Rigidbody.velocity = current;
        }

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.Axis)
            {
                Dictionary<int, float> keys = parameters.Get<Dictionary<int, float>>(0);
                // TryGetValue writes 0 when the key is absent, so a missing axis stops movement
                // along it instead of keeping the old value.
                keys.TryGetValue(Axis.Horizontal.Index(), out axis.x);
                keys.TryGetValue(Axis.Vertical.Index(), out axis.z);
            }
        }

        public void AddSubscriber(ISubscriber subscriber)
        {
            // Null and duplicate subscribers are ignored.
            if (subscriber == null || subscribers.Contains(subscriber))
                return;
            subscribers.Add(subscriber);
        }

        public void RemoveSubscriber(ISubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        public void Event(Message message, params object[] parameters)
        {
            for (int i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Reaction(message, parameters);
            }
        }
    }
}
