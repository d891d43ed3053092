using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class FPController : PController
    {
        [SerializeField] float jump = 100;

        [SerializeField] CharacterController character;
        [SerializeField] Transform direction;

        JumpState jumpState = JumpState.Land;

        protected override void Awake()
        {
            base.Awake();
            if (GetComponent<ModelSwitcher>() != null)
                GetComponent<ModelSwitcher>().AddSubscriber(this);
        }

        protected override void Start()
        {
            base.Start();
            if (character == null)
            {
                Debug.LogError("SET rigidbody!!!", this);
                return;
            }
            if (direction == null)
            {
                Debug.LogError("SET direction!!!", this);
                return;
            }
#if !FORMO
            if (IsMine)
            {
                SetControlled(true);
                GetComponent<HitPointsSystem>().AddSubscriber(this);
            }
#endif
        }

        void OnDestroy()
        {
            this.RemoveSubscriber(StaticType.Input);
        }

        protected override void Update()
        {
            if (character == null)
                return;

            if (direction == null)
                return;

            if (ai != null)
                ai.Update();
        }

        protected override void CalculateMovement()
        {
            movement = axis.normalized;
            movement *= speed.current;
            movement = direction.TransformDirection(movement);
            movement.y = 0;
        }

        void FixedUpdate()
        {
            Move(Time.fixedDeltaTime);
            Jump(Time.fixedDeltaTime);
        }

        protected override void Move(float deltaTime)
        {
            CalculateMovement();
            character.SimpleMove(movement);
        }

        void Jump(float deltaTime)
        {
            if (jumpState == JumpState.Air && character.isGrounded)
                jumpState = JumpState.Land;
            if (jumpState == JumpState.Land)
                return;

            character.Move(Vector3.up * jump * deltaTime);

            if (jumpState == JumpState.Start && !character.isGrounded)
                jumpState = JumpState.Air;
        }

        public override void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.Button:
                    {
                        var key = parameters.Get<ButtonKey>(0);
                        switch (key)
                        {
                            case ButtonKey.Jump:
                                {
                                    var mode = parameters.Get<ButtonMode>(0);
                                    if (mode == ButtonMode.Press)
                                        jumpState = JumpState.Start;
                                }break;
                            case ButtonKey.Sit:
                                {
                                    var mode = parameters.Get<ButtonMode>(0);
                                    if (mode == ButtonMode.Press)
                                    {
                                        if (character.height == 1)
                                            character.height = 2;
                                        else
                                            character.height = 1;
                                    }
                                }break;
                        }
                    }break;
                case Message.Axis:
                    {
                        Dictionary<int, float> keys = parameters.Get<Dictionary<int, float>>(0);

                        keys.TryGetValue(Axis.Horizontal.Index(), out axis.x);
                        keys.TryGetValue(Axis.Vertical.Index(), out axis.z);
                    }
                    break;
                case Message.ModelInstantiated:
                    {
                        Debug.LogWarning("type == Message.ModelInstantiated");
#if !FORMO
                        if (IsMine)
                        {
                            StaticType.Input.AddSubscriber(GetComponentInChildren<IWeaponBehaviour>());
                            StaticType.UI.AddSubscriber(GetComponentInChildren<IWeaponBehaviour>());
                            GetComponentInChildren<IWeaponBehaviour>().PerformerId = NetPlayer.Sync.ViewID;
                        }
#endif
                    }
                    break;
                case Message.Destroy:
                    {
                        SetControlled(false);
                    }
                    break;
                case Message.Respawn:
                    {
                        if (IsMine)
                            SetControlled(true);
                    }
                    break;
                case Message.WeaponUsed:
                    break;
                case Message.Hit:
                    break;
            }
        }

    }
}
