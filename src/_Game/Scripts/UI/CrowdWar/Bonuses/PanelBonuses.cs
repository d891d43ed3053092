/*
 * Keeps one UI item under root for each TimeBonusLogic sent in a BattleInformation message on the
 * UI channel. The first message for a bonus creates its item, and later ones re-initialize that
 * item with the bonus. Entries are never removed.
 */
using System.Collections.Generic;
using UnityEngine;
using CyreLor.ATTRIBUTES;

namespace CyreLor.UI.CROWD
{
    public class PanelBonuses : UIBase, ISubscriber
    {
        [SerializeField]
        private RectTransform root;

        private Dictionary<TimeBonusLogic, IUIItem> items = new Dictionary<TimeBonusLogic, IUIItem>();

        public string Description { get; set; }

        private void Start()
        {
            this.AddSubscriber(StaticType.UI, this);
        }

        private void OnDestroy()
        {
            this.RemoveSubscriber(StaticType.UI, this);
        }

        public void Reaction(Message message, params object[] parameters)
        {
            switch (message)
            {
                case Message.BattleInformation:
                    DrawBonus(parameters.Get<TimeBonusLogic>(0));
                    break;
            }
        }

        private void DrawBonus(TimeBonusLogic bonus)
        {
            // Items are keyed by the bonus object itself, so a bonus that matches an existing key
            // updates the item already drawn instead of adding a second one.
            if (!items.TryGetValue(bonus, out IUIItem item))
            {
                item = ExtensionMethods.Create(UIItemType.ItemTimeBonus, root, bonus);
                items[bonus] = item;
            }
            else
            {
                item.Initialize(bonus);
            }
        }
    }
}
