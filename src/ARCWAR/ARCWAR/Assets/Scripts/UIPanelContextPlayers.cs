/*
 * Listens on the UI message bus from Start to OnDestroy and keeps one context item per connected
 * player, keyed by team. On Connected it creates the item, plus a near-bonus pointer for the
 * player marked IsMine. On Disconnected it destroys and forgets the item for the given team.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class PanelContextPlayers : UIBase, ISubscriber
    {
        #region Serialize fields
        [SerializeField]
        private Transform root;
        #endregion
        Dictionary<int, IUIItem> items = new Dictionary<int, IUIItem>();
        #region ISubscriber
        public string Description { get => "PanelContextPlayers"; set => name = value; }
        public void Reaction(Message type, params object[] parameters)
        {
            switch (type)
            {
                case Message.Connected:
                    PlayerCrowd pl = parameters.Get<PlayerCrowd>(0);
                    if (pl != null)
                    {
                        // A later player with the same team replaces the stored reference. The
                        // near-bonus pointer is not stored, so a disconnect does not remove it.
                        items[pl.Team] = UIItemType.ItemContextPlayer.Create(root, pl);

                        if (pl.IsMine)
                        {
                            UIItemType.ItemNearBonus.Create(root, pl);
                        }
                    }

                    break;
                case Message.Disconnected:
                    int team = parameters.Get<int>(0);
                    IUIItem item = null;
                    if (items.TryGetValue(team, out item))
                    {
                        item.DestroySelf();
                    }
                    // Remove does nothing when the team has no entry.
                    items.Remove(team);
                    break;
            }
        }
        #endregion



        #region Private methods
        void Start() => StaticType.UI.AddSubscriber(this);
        void OnDestroy() => StaticType.UI.RemoveSubscriber(this);
        #endregion
    }
}
