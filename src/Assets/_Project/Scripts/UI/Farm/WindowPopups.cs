/*
 * Shows floating popups and the level-up texts on the farm screen. Init subscribes this window to
 * the farm rank and to every slot's interval and profit modifier events. Each such event, and each
 * NewPopup message, creates a popup item placed at one of three fixed positions in turn. A RankUp
 * message fills the level title and reward value and plays the level-up sound, and OnDestroy
 * removes the rank subscription.
 */
using CyreLor.FARM;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace CyreLor.UI.FARM
{
    public class WindowPopups : Window, ISubscriber<Message>
    {
        [SerializeField] TextMeshProUGUI textLevelUp, valueLevelUp;
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundPopup = -1;
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundLevelUp = -1;
        /// <summary>
        /// popupsHelper picks the popup position; both counters only ever increase.
        /// </summary>
        int popups = 0, popupsHelper = 0;
        List<bool> positionsTaken = new List<bool>();
        List<IUIItemRect> items = new List<IUIItemRect>();

        CyreLor.FARM.DataSlotsFarm data => Farm.Slots;

        /// <summary>
        /// Anchored positions that NewPopup uses in rotation.
        /// </summary>
        List<Vector2> positions = new List<Vector2>()
        {
            new Vector2(-350, 100),
            new Vector2(-1020, 100),
            new Vector2(-1690, 100)
        };

        private CyreLor.FARM.DataFarm farm;
        /// <summary>
        /// Fetched from the shared data on first use and cached; the data property reads its slots
        /// through it.
        /// </summary>
        private CyreLor.FARM.DataFarm Farm
        {
            get
            {
                if (farm == null)
                {
                    farm = ExtensionsBase.GetDatas<CyreLor.FARM.DataFarm>(ReferenceType.Farm);
                }

                return farm;
            }
        }

        protected override void Init()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            base.Init();
            Farm.Rank.AddSubscriber(this);
            for (int i = 0; i < data.Items.Count; i++)
            {
                // Copies i because a for loop shares one variable across all iterations; without
                // the copy every handler would see the final value of i.
                int keyIndex = i;
                ((CyreLor.FARM.DataSlotFarm)data.Items[i]).OnLocalIntervalModChanged += () => IntervalChanged(keyIndex);
                ((CyreLor.FARM.DataSlotFarm)data.Items[i]).OnLocalProfitsModChanged += () => ProfitChanged(keyIndex);
            }
        }
        void IntervalChanged(int index)
        {
            NewPopup(PopupType.Interval, data.Items[index]);
        }
        void ProfitChanged(int index)
        {
            NewPopup(PopupType.Profits, data.Items[index]);
        }

        void NewPopup(params object[] parameters)
        {
            IUIItemRect model = ExtensionMethods.Create(UIItemType.ItemPopup, transform, parameters) as IUIItemRect;
            // Example: the fourth popup (helper 3) returns to the first position, so only three
            // distinct spots are ever used.
            model.Rect.anchoredPosition = positions[popupsHelper % 3];

            popups++;
            popupsHelper++;

            Sounds.Play(soundPopup);
            items.Add(model);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.RankUp:
                    string resTitle;
                    // Uses a level-specific title when a "level_" key exists for the current
                    // level, otherwise the generic level text with the level number inserted.
                    if (!ExtensionsBase.Instance<ILocalization>(StaticType.Localization).TryLocalize("level_" + Farm.Rank.Current.Level, out resTitle))
                    {
                        resTitle = string.Format("stuff_level".Translate(), Farm.Rank.Current.Level);
                    }
                    textLevelUp.SetText(resTitle);
                    // Shows the amount of the current rank's first reward, which is cast to
                    // ReferencePrice.
                    valueLevelUp.SetText("+" + (Farm.Rank.Current.Rewards.Items[0] as ReferencePrice).Amount);
                    Sounds.Play(soundLevelUp);
                    break;
                case Message.NewPopup:
                    // Forwards the message parameters unchanged as the popup's creation
                    // parameters.
                    NewPopup(parameters);
                    break;
            }
        }

        protected override void OnDestroy()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            base.OnDestroy();
            Farm.Rank.RemoveSubscriber(this);
        }
    }
}
