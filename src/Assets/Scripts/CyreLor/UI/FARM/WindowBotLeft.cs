/*
 * Drives the bottom-left farm panel: the market button, the garden mode switch with its farmer
 * figure, and a button that cycles how many plants one action plants. Init hides these controls
 * according to tutorial progress, and Reaction reveals them once the matching tutorial step
 * completes. The mode field is not changed by the mode button itself; OnChangeMode only requests a
 * page and reports the mode, and mode follows the SetPage message that Reaction receives. A
 * once-per-second timer pulses the mode button while crops can be added.
 */
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.UI.FARM;
using TMPro;
using UTTools;

namespace CyreLor.UI
{
    public class WindowBotLeft : WindowFarm
    {
        [SerializeField] private Button btnMarket;
        [SerializeField] private UTView btnMarketView;
        [SerializeField] private UTView farmer;
        [SerializeField] private Button modeButton;
        [SerializeField] private Image modeBgr;
        [SerializeField] private Image marketQuestion;
        [SerializeField] private Button pcmModeButton;
        [SerializeField] private UTView modeButtonView;
        [SerializeField] private TextMeshProUGUI pcmModeButtonText;
        [SerializeField] private UTView pcmModeButtonView;
        private PlantCountMode pcmMode;
        /// <summary>
        /// Starts in Income and is rewritten only in the SetPage case of Reaction: the Plant page
        /// gives AddPlants, and any other page gives Income.
        /// </summary>
        private GardenMode mode = GardenMode.Income;

        protected override void Init()
        {
            // Skips all setup outside play mode, so no listeners or timer are registered there.
            if (!Application.isPlaying) { return; }
            base.Init();
            // The question mark shows while fewer than 6 slots are open; the SlotOpened message
            // re-evaluates it.
            marketQuestion.gameObject.SetActive(Farm.OpenedSlots < 6);
            // These thresholds pair with Reaction: completing step 10 shows the market button
            // after a delay, and completing step 1 shows the mode button.
            btnMarket.gameObject.SetActive(Farm.Tutorial.Step > 10);
            modeButton.gameObject.SetActive(Farm.Tutorial.Step > 1);
            btnMarket.onClick.AddListener(OnMarketClick);
            modeButton.onClick.AddListener(OnChangeMode);
            pcmModeButton.onClick.AddListener(OnChangePCMMode);
            // Called by method name, so renaming CheckButtonAnimation stops the pulse without an
            // error; it first runs after 1 second, then every second.
            InvokeRepeating("CheckButtonAnimation", 1, 1);
        }

        private void CheckButtonAnimation()
        {
            // The button pulses past step 6 while in Income mode and while crops can be added.
            // Open is started only when it is not already playing, so each tick does not restart
            // it. At step 6 or below with Income mode and crops possible, neither branch runs and
            // the button is left as it is.
            if (Farm.Tutorial.Step > 6 && mode == GardenMode.Income && Farm.CanAddCrops(Payer))
            {
                if (!modeButtonView.GetSet(UIAnimationEvent.Open).isPlaying) { modeButtonView.PlayAnimation(UIAnimationEvent.Open); }
            }
            else if (mode != GardenMode.Income || !Farm.CanAddCrops(Payer))
            {
                modeButtonView.StopCyclicAnimations();
                modeButtonView.CompleteAnimations();
            }
        }

        private void OnChangePCMMode()
        {
            string str = "";
            // Cycles 1x → 10x → Max → 1x. A value outside these three leaves the label empty, but
            // the message is still broadcast.
            switch (pcmMode)
            {
                case PlantCountMode.PCM_1:
                    pcmMode = PlantCountMode.PCM_10;
                    str = "10x";
                    break;
                case PlantCountMode.PCM_10:
                    pcmMode = PlantCountMode.PCM_Max;
                    str = ExtensionMethods.Translate("stuff_max");
                    break;
                case PlantCountMode.PCM_Max:
                    pcmMode = PlantCountMode.PCM_1;
                    str = "1x";
                    break;
            }
            ExtensionsBase.Event(StaticType.UI, Message.GardenPCMModeChanged, pcmMode);
            pcmModeButtonText.SetText(str);
        }

        private void OnChangeMode()
        {
            // Requests the page opposite the current mode and plays the farmer's matching
            // animation. The message below carries mode as it stands when that line runs.
            switch (mode)
            {
                case GardenMode.Income:
                    ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Plant);
                    farmer.PlayAnimation(UIAnimationEvent.Enable);
                    break;
                case GardenMode.AddPlants:
                    ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
                    farmer.PlayAnimation(UIAnimationEvent.Disable);
                    break;
            }
            ExtensionsBase.Event(StaticType.UI, Message.GardenModeChanged, mode);
        }

        private void OnMarketClick()
        {
            ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Market, true);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                // The Plant page enters AddPlants and hides the market button; every other page
                // returns to Income and shows it.
                case Message.SetPage:
                    Page page = parameters.Get<Page>(0);
                    if (page == Page.Plant)
                    {
                        mode = GardenMode.AddPlants;
                        btnMarketView.PlayAnimation(UIAnimationEvent.Disable);
                    }
                    else
                    {
                        mode = GardenMode.Income;
                        btnMarketView.PlayAnimation(UIAnimationEvent.Enable);
                    }
                    break;
                case Message.GardenModeChanged:
                    // The plant-count button is shown only in Income. The mode button background
                    // is yellow for Income and green otherwise, loaded from a path built from that
                    // colour.
                    pcmModeButtonView.PlayAnimation(parameters.Get<GardenMode>(0) == GardenMode.Income ? UIAnimationEvent.Enable : UIAnimationEvent.Disable);
                    modeBgr.overrideSprite = ResourcesLoader.Load<Sprite>("UI/Icons/Elements/button_square_" + (parameters.Get<GardenMode>(0) == GardenMode.Income ? "yellow" : "green"));
                    break;
                case Message.TutorialStepComplete:
                    // The step id arrives as a long. The 1.8 s delay holds back the reveal of the
                    // two buttons that Init hid before these steps.
                    switch (parameters.Get<long>(0))
                    {
                        case 1:
                            DelayedAction(1.8f, delegate
                            {
                                modeButton.gameObject.SetActive(true);
                            });
                            break;
                        case 10:
                            DelayedAction(1.8f, delegate
                            {
                                btnMarket.gameObject.SetActive(true);
                            });
                            break;
                    }
                    break;
                case Message.SlotOpened:
                    marketQuestion.gameObject.SetActive(Farm.OpenedSlots < 6);
                    break;
            }
        }
    }
}
