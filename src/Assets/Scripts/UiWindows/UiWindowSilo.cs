/*
 * Shows the silo upgrade window from the shared DataSilos. Init builds one marker item for each
 * silo flagged LevelUp and hooks up the close and upgrade buttons. UpdateUI fills the icon,
 * description, price, status and markers. UpdateUI runs on every show and again whenever silos
 * raises OnLevelBought, so a purchase made through Upgrade refreshes the window in place. Init
 * fills the items list once, and UpdateUI later indexes it in that same order.
 */
using System;
using System.Collections.Generic;
using CyreLor.FARM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class WindowSilo : Window
    {
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundUpgrade = -1;
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundLevelUp = -1;
        [SerializeField]
        private Button btnClose;
        [SerializeField]
        private Button btnUpgrade;
        [SerializeField]
        private TextMeshProUGUI description;
        [SerializeField]
        private TextMeshProUGUI price;
        [SerializeField]
        private TextMeshProUGUI delta;
        [SerializeField]
        private TextMeshProUGUI status;
        [SerializeField]
        private Image iconPrice;
        [SerializeField]
        private Image iconMain;
        [SerializeField]
        private RectTransform levelsParent;
        /// <summary>
        /// Resolved in Init; UpdateUI and Upgrade assume Init has already run.
        /// </summary>
        private DataSilos silos;

        /// <summary>
        /// Holds one entry per LevelUp silo, in the order silos.Items lists them; UpdateUI indexes
        /// it by the same running count.
        /// </summary>
        private List<IUIItemRect> items = new List<IUIItemRect>();
        private ISoundSettings sss;

        private ISoundSettings SSS
        {
            get
            {
                if (sss == null)
                {
                    sss = GetComponent<SoundSettingsSimple>();
                }
                return sss;
            }
        }
        private DataFarm farm;

        /// <summary>
        /// Looked up on first access and cached, so the farm data is fetched only once per window.
        /// </summary>
        private DataFarm Farm
        {
            get
            {
                if (farm == null)
                {
                    farm = ExtensionsBase.GetDatas<DataFarm> (ReferenceType.Farm);
                }
                return farm;
            }
        }
        protected override void Init()
        {
            base.Init();
            // In edit mode the method stops after base.Init, so no data lookup or listener setup
            // runs outside play mode.
            if (!Application.isPlaying) return;
            silos = ExtensionsBase.GetDatas<DataSilos> (ReferenceType.Silos);
            silos.OnLevelBought += UpdateUI;
            btnClose.onClick.AddListener(() => { ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base); });
            btnUpgrade.onClick.AddListener(() => { Upgrade(); });
            btnUpgrade.gameObject.SetActive(!silos.MaxLevel);

            // Starts at -1 so the first LevelUp silo gets index 0.
            int levels = -1;
            IUIItemRect line = null;
            for (int i = 0; i < silos.Items.Count; i++)
            {
                if (((DataSilo)silos.Items[i]).Reference.LevelUp)
                {
                    levels++;
                    line = (IUIItemRect)ExtensionMethods.Create(UIItemType.ItemSilo, levelsParent, items.Count, (DataSilo)silos.Items[i]);
                    // The gap between markers grows with the index: the step is (200 - (11 -
                    // levels) * 5) times levels, so levels 0, 1 and 2 land at x 50, 200 and 360.
                    line.Rect.anchoredPosition = new Vector2(50 + ((200 - ((11 - levels) * 5)) * levels), -75);
                    items.Add(line);
                }
            }
        }

        private void UpdateUI()
        {
            // Icon files are numbered from 1, so grade 0 loads the SiloIconsPath_1 sprite.
            iconMain.overrideSprite = this.ResourcesLoader.Load<Sprite>(silos.Reference.SiloIconsPath + "_" + (silos.CurrentGrade + 1));
            // Grade 5 gives a scale of 0.6 + 5/25 = 0.8 on both axes.
            iconMain.transform.localScale = new Vector3(0.6f + (silos.CurrentGrade / 25f), 0.6f + (silos.CurrentGrade / 25f), 1);
            description.SetText(string.Format(ExtensionMethods.Translate("silo_text"), "<color=#00ff00ff>" + ExtensionMethods.GetTimeString(silos.CurrentSilo.Reference.Period * 60, 2, false, false, false, false, false, true) + "</color>"));
            btnUpgrade.gameObject.SetActive(!silos.MaxLevel);
            if (silos.MaxLevel)
            {
                delta.SetText("");
                status.SetText(ExtensionMethods.Translate("silo_maxed"));
            }
            else
            {
                delta.SetText("+" + ExtensionMethods.GetTimeString(silos.NextSilo.Reference.Delta * 60, 1, false, false, false, false, false, true));
                // Upgrading needs a rank above CurrentLevel + 2 and a price that Price.Check
                // accepts for Payer; at silo level 3, for example, the rank must be 6 or more.
                btnUpgrade.interactable = Farm.Rank.Current.Level > silos.CurrentLevel + 2 && silos.NextSilo.Reference.Price.Check(Payer, 1);
                if (Farm.Rank.Current.Level <= silos.CurrentLevel + 2)
                {
                    // The requirement text shows the player's current rank plus one.
                    status.SetText(string.Format(ExtensionMethods.Translate("silo_levelRequirement"), (Farm.Rank.Current.Level + 1)));
                }
                else
                {
                    status.SetText(ExtensionMethods.Translate("silo_readyToUpgrade"));
                }

                price.SetText(silos.NextSilo.Reference.Price.GetAmount(Payer, 1).ToFormatNumberFarm(3));
                iconPrice.overrideSprite = this.ResourcesLoader.Load<Sprite>(silos.NextSilo.Reference.Price.Icon);
            }
            // Walks silos.Items with the same LevelUp filter as Init, so items[levels] is the
            // marker built for this silo; if the set of LevelUp silos changed, the indexes would
            // misalign or run past the list.
            int levels = -1;
            for (int i = 0; i < silos.Items.Count; i++)
            {
                if (((DataSilo)silos.Items[i]).Reference.LevelUp)
                {
                    levels++;
                    items[levels].Initialize((DataSilo)silos.Items[i], levels);
                }
            }
        }

        private void Upgrade()
        {
            // The sound is chosen from the next silo before Buy changes which silo is next.
            Sounds.Play(silos.NextSilo.Reference.LevelUp ? soundLevelUp : soundUpgrade);
            silos.Buy(Payer);
        }
        protected override void AfterShow(params object[] parameters)
        {
            if (!Application.isPlaying) return;
            base.AfterShow(parameters);
            UpdateUI();
        }
    }
}
