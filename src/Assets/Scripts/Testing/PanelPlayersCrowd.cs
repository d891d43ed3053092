/*
 * Keeps a battle leaderboard panel for crowd players. On Start it subscribes to UI messages, and
 * each Connected message adds a PlayerCrowd to the shared players list and hooks that player's
 * OnChangeCollection event to UpdateTop. UpdateTop sorts the list, puts living players first by
 * descending Count and dead players last, then builds or refreshes up to three top items. It shows
 * a separate item for the local player only when that player ranks fourth or lower. Reaction must
 * run before any UpdateTop, because the list is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UTTools;
using CyreLor;
using CyreLor.UI.FARM;

namespace CyreLor.UI
{
    public class PanelPlayersCrowd : UIBase, ISubscriber
    {

        [SerializeField] private RectTransform topMembersPlacer;
        [SerializeField] private RectTransform ownNonTopMemberPlacer;
        private Dictionary<int, ItemTopPlayer> topItems;
        private List<PlayerCrowd> players;
        private ItemTopPlayer ownMemberItem;

        private void UpdateTop()
        {
            // Dead players sort after living ones, and among living players a larger Count comes
            // first, so counts 5 and 9 give the order 9, 5.
            players.Sort( delegate(PlayerCrowd one, PlayerCrowd two) 
            { 
                if (one.IsDead)
                {
                    if (two.IsDead) { return 0; }
                    else            { return 1; }
                }
                else if (two.IsDead)  { return -1; }
                else                  { return two.Count.CompareTo(one.Count); }
            });
            // The items are rebuilt from scratch while fewer than three exist, for example after a
            // second player joins when only one item was made. Once three exist, later calls only
            // refresh their data.
            if (topItems == null || topItems.Count < 3)
            {
                // Топ-3
                if (topItems == null)
                {
                    topItems = new Dictionary<int, ItemTopPlayer>();
                }
                else
                {
                    foreach(var item in topItems) { item.Value.DestroySelf(); }
                    topItems.Clear();
                }
                int i;
                int count = (players.Count < 3 ? players.Count : 3);
                for (i=0; i<(count); i++)
                {
                    // Items are keyed by Team, so two listed players with the same Team would make
                    // Add throw.
                    topItems.Add(players[i].Team,
                                 ExtensionMethods.Create<ItemTopPlayer>(UIItemType.ItemBattleTopRating, topMembersPlacer, players[i], i+1));
                }
            }
            else
            {
                // обновление данных топ-3
                int p = 0;
                // Items are refilled in enumeration order with players 0 to 2, so each item shows
                // whoever now holds that rank. The Team keys are not updated.
                foreach(var item in topItems)
                {
                    item.Value.UpdateData(players[p]);
                    p ++;
                    if (p == 3) { break; }
                }
            }

            // Показ своего игрока, если он не в топ-3
            for (int i=0; i<players.Count;i++)
            {
                if (players[i].Controller.IsMine)
                {
                    if (i >= 3)
                    {
                        if (ownMemberItem == null)
                        {
                            // The rank shown is the index plus one, so index 4 is displayed as
                            // rank 5.
                            ownMemberItem = ExtensionMethods.Create<ItemTopPlayer>(UIItemType.ItemBattleTopRating, 
                                                                  ownNonTopMemberPlacer, players[i], i+1);
                        }
                        else
                        {
                            ownMemberItem.UpdateData(players[i]);
                            if (!ownMemberItem.gameObject.activeSelf)
                            {
                                ownMemberItem.gameObject.SetActive(true);
                            }
                        }
                    }
                    else if (ownMemberItem != null && ownMemberItem.gameObject.activeSelf)
                    {
                        // The own item is hidden once the local player is back in the top three,
                        // where a top item already shows them.
                        ownMemberItem.gameObject.SetActive(false);
                    }
                }
            }
        }


        /// <summary>
        /// The getter returns a fixed string, while the setter renames the GameObject.
        /// </summary>
        public string Description { 
            get => "PanelPlayersCrowd"; 
            set => name = value; 
        }

        public void Reaction(Message type, params object[] parameters)
        {
            if (type == Message.Connected)
            {
                PlayerCrowd newPlayer = parameters.Get<PlayerCrowd>(0);
                if (players == null)
                {
                    players = new List<PlayerCrowd>();
                }
                // Any change to this player's collection triggers a full re-sort and refresh of
                // the panel.
                newPlayer.OnChangeCollection += UpdateTop;
                players.Add(newPlayer);
            }
        }

        private void Start()
        {
            ExtensionsBase.AddSubscriber(StaticType.UI, this);
         
            gameObject.SetActive(true);
        }

        private void OnDestroy()
        {
            // Unsubscribing keeps the dispatcher from calling Reaction on a destroyed panel.
            ExtensionsBase.RemoveSubscriber(StaticType.UI, this);
        }

    }
}
