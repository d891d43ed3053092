/*
 * Runs the top-right button bar, where each button requests its page through the UI reaction
 * channel. Messages from elsewhere reveal buttons as tutorial steps complete, update the loot-box
 * badge and play a notification sound. The notification flags let the sound play only on the first
 * notification of each kind. The shop and daily flags are cleared when their buttons are clicked,
 * so the next notification of that kind is heard again.
 */
using CyreLor.FARM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI {

    public class WindowTopRight : WindowFarm
    {
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundNotification = -1;
        [SerializeField] private Button btnCrops;
        [SerializeField] private Button btnShop;
        [SerializeField] private Image cropsNotification;
        [SerializeField] private Button btnDaily;
        [SerializeField] private Button btnQuests;
        [SerializeField] private Button btnChain;
        [SerializeField] private Button btnSettings;
        /// <summary>
        /// Set by the matching notification message; true means the sound for that kind has already
        /// been queued.
        /// </summary>
        private bool ntfShopActive = false;
        private bool ntfDailyActive = false;
        private bool ntfChainActive = false;

        protected override void Init () {
            if(!Application.isPlaying) return;
            base.Init();
            // A save that is already past step 12 shows the quests button at once; otherwise the
            // step-12 branch in Reaction reveals it.
            btnQuests.gameObject.SetActive(Farm.Tutorial.Step > 12);
            btnShop.onClick.AddListener(() => {
                ntfShopActive = false;
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Shop);
            });
            btnChain.onClick.AddListener(() => {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Chain);
            });
            btnDaily.onClick.AddListener(() => {
                ntfDailyActive = false;
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.DailyBonus);
            });
            btnCrops.onClick.AddListener(() => {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Crops);
            });
            btnQuests.onClick.AddListener(() => {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Quests);
            });
            btnSettings.onClick.AddListener(() => {
                ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Settings);
            });
        }

        public override void Reaction (Message message, params object[] parameters) {
            base.Reaction(message, parameters);
            switch(message){
                case Message.BoxReceived:
                    // The badge shows while at least one box is owned; its count text is read from
                    // the first child, which must carry a TextMeshProUGUI.
                    cropsNotification.gameObject.SetActive(Farm.LootBoxes.Owned > 0);
                    cropsNotification.transform.GetChild(0).GetComponent<TextMeshProUGUI>().SetText(Farm.LootBoxes.Owned.ToString());
                    break;
                case Message.GardenModeChanged:
                    GardenMode gm = ExtensionMethods.Get<GardenMode>(parameters, 0);
                    break;

                case Message.ChainRewardReady:
                    // The sound waits 0.5 seconds and plays only when no chain notification is
                    // already pending.
                    if (!ntfChainActive)
                    {
                        DelayedAction(0.5f, () =>
                        {
                            Sounds.Play(soundNotification);

                        });
                    }
                    ntfChainActive = true;
                    break;
                case Message.ShopNotification:
                    if (!ntfShopActive)
                    { 
                        DelayedAction(0.5f, () =>
                            {
                                Sounds.Play(soundNotification);
                                
                            });
                    }
                    ntfShopActive = true;
             
                    break;
                case Message.DailyNotification:
                    if (!ntfDailyActive)
                    {
                        DelayedAction(0.5f, () =>
                        {
                            Sounds.Play(soundNotification);
                        });
                    }
                    ntfDailyActive = true;
                    break;
                case Message.TutorialStepComplete:
                    // The parameter is the step that just finished, since it is sent before the
                    // tutorial increments it. Step 7 reveals the shop after 1.8 seconds, step 10
                    // reveals the crops button, and step 12 reveals the chain, quests and daily
                    // buttons.
                    switch (ExtensionMethods.Get<long>(parameters, 0))
                    {
                        case 7:
                            DelayedAction(1.8f, () => { btnShop.gameObject.SetActive(true); });
                            break;
                        case 10:
                            btnCrops.gameObject.SetActive(true);
                            break;
                        case 12:
                            btnChain.gameObject.SetActive(true);
                            btnQuests.gameObject.SetActive(true);
			    // Step 12 also moves the settings button to anchored position (-20, 250).
			    btnSettings.GetComponent<RectTransform>().anchoredPosition = new Vector2(-20f, 250f);
                            btnDaily.gameObject.SetActive(true);
                            break;
                    }
                    break;
                case Message.RemakeChain:
                case Message.ChainAdsStep:

                    break;
                    
            }
        }
    }
}
