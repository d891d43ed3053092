/*
 * Shows this GameObject while a WeaponBehavior reports the shot button as Down or held (Press),
 * and hides it for any other mode of that button. Start hides it first.
 */
using CyreLor.WEAPONS;
using UnityEngine;

namespace CyreLor.EFFECTS
{
    public class ObjectActivator : MonoBehaviour, ISubscriber
    {
        [SerializeField]
        private WeaponBehavior weaponBehavior;

        public string Description { get => name; set => name = value; }

        public void Reaction(Message type, params object[] parameters)
        {
            if (type == Message.Button)
            {
                var key = parameters.Get<ButtonKey>(0);
                if (key == ButtonKey.Shot)
                {
                    var mode = parameters.Get<ButtonMode>(0);
                    if (mode == ButtonMode.Down)
                    {
                        Enable(true);
                        return;
                    }
                    if (mode == ButtonMode.Press)
                    {
                        Enable(true);
                        return;
                    }

                    // Reached for any mode of the shot button other than Down or Press.
                    Enable(false);
                }
            }
        }

        private void Start()
        {
            // With no weaponBehavior nothing subscribes, so the object stays hidden unless another
            // sender calls Reaction.
            if (weaponBehavior != null)
                weaponBehavior.AddSubscriber(this);
            Enable(false);
        }

        private void Enable(bool value)
        {
            gameObject.SetActive(value);
        }
    }
}
