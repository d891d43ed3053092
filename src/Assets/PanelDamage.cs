/*
 * Tints the screen with a damage overlay whose opacity grows as health falls, driven by
 * ParameterChanged messages from the UI channel; it subscribes in Start and unsubscribes in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelDamage : UIBase, ISubscriber
    {
        public virtual string Description
        {
            get { return "[PanelDamage] " + name; }
            set { name = value; }
        }

        [SerializeField]
        private Image damageImage;

        [SerializeField]
        private Image deathImage;

        public virtual void Reaction(Message message, params object[] parameters)
        {
            if (message == Message.ParameterChanged)
            {
                // Only the Hp setting is handled; other changed parameters are ignored.
                var type = parameters.Get<SettingName>(0);
                if (type == SettingName.Hp)
                {
                    var currentValue = parameters.Get<float>(0);
                    var maxValue = parameters.Get<float>(1);
                    // Alpha is the missing share of health: current 25 of max 100 gives 1 - 0.25 =
                    // 0.75, and full health gives 0, which is fully transparent.
                    var alpha = 1 - currentValue / maxValue;

                    var storedColor = damageImage.color;
                    storedColor.a = alpha;
                    damageImage.color = storedColor;
                }
            }
        }

        void Start()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
        }
        
        void OnDestroy()
        {
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }
    }
}
