/*
 * Runs a numbered tutorial that shows one step's prompt at a time and advances as game state
 * changes. Two repeating timers share the launched and active flags. Check sets launched and
 * schedules ShowStep, which sets active. CheckActive then polls the shown step's condition.
 * CompleteStep or BackStep clear both flags so that Check shows the next step. Page changes, the
 * all-harvested message and seed additions can also complete some steps.
 */
using System.Collections.Generic;
using CyreLor.FARM;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI {

    public class WindowTutorial : WindowFarm
    {
        [SerializeField] private Image image;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private TextMeshProUGUI textSize;
        [SerializeField] private List<string> keys = new List<string>();
        private bool active;
        private Page currentPage = Page.Base;
        private bool launched;
        protected override void Init () {
            if(!Application.isPlaying) return;
            base.Init();
            // Both polls start after 2 seconds and repeat every 0.2 seconds; InvokeRepeating finds
            // the methods by name string, so renaming Check or CheckActive stops them silently.
            InvokeRepeating("Check", 2, 0.2f);
            InvokeRepeating("CheckActive", 2, 0.2f);
            // The first slot must be a DataSlotFarm, because its seed event drives step 3.
            DataSlotFarm slot = Farm.Slots.Items[0] as DataSlotFarm;
            slot.OnSeedsAdded += OnSeedsAdded;
        }

        private void OnSeedsAdded()
        {
            // Step 3 is completed as soon as seeds reach the step's Count, without waiting for the
            // next CheckActive poll and without requiring active.
            if(Farm.Tutorial.Step == 3 && (Farm.Slots.Items[0] as DataSlotFarm).SeedsCount >= Farm.Tutorial.CurrentStep.Count) CompleteStep();
        }
        /// <summary>
        /// The first shown step appears at once; later ones wait 1.4 seconds after launch (see
        /// Check).
        /// </summary>
        private bool firstTask = true;
        private void ShowStep () {
            firstTask = false;
            image.overrideSprite = this.ResourcesLoader.Load<Sprite>("UI/Icons/Elements/icon_sickle");
            active = true;
            SetText();
            CheckPage(currentPage);
        }

        private void CompleteStep () {
            // The message carries the step number before the increment, so listeners receive the
            // step just finished, e.g. 8 when leaving step 8.
            ExtensionsBase.Reaction(StaticType.UI, Message.TutorialStepComplete, Farm.Tutorial.Step);
            Farm.Tutorial.IncrementStep();
            active = false;
            launched = false;
        }

        private void BackStep () {
            // Clearing both flags lets Check re-show the earlier step on its next tick.
            Farm.Tutorial.DecrementStep();
            launched = false;
            active = false;
            ExtensionMethods.Translate(Farm.Tutorial.CurrentStep.Id);
        }

        private void CheckPage (Page page) {

        }

        public override void Reaction (Message message, params object[] parameters) {
            base.Reaction(message, parameters);
            switch(message){
                case Message.SetPage:
                    // Kept so that ShowStep can pass the latest page to CheckPage.
                    currentPage = ExtensionMethods.Get<Page>(parameters, 0);
                    CheckPage(currentPage);
                    // These steps finish on navigation alone, whether or not the step is currently
                    // shown.
                    switch(Farm.Tutorial.Step){
                        case 2:
                            if(ExtensionMethods.Get<Page>(parameters, 0) == Page.Plant) CompleteStep();
                            break;

                        case 4:
                            if(ExtensionMethods.Get<Page>(parameters, 0) == Page.Base) CompleteStep();
                            break;
                        case 8:
                            if(ExtensionMethods.Get<Page>(parameters, 0) == Page.Shop) CompleteStep();
                            break;
                        case 10:
                            if(ExtensionMethods.Get<Page>(parameters, 0) == Page.BonusCloud) CompleteStep();
                            break;
                        case 12:
                            if(ExtensionMethods.Get<Page>(parameters, 0) == Page.BonusSun) CompleteStep();
                            break;
                        case 15:
                            if(ExtensionMethods.Get<Page>(parameters, 0) == Page.Market) CompleteStep();
                            break;
                    }
                    break;
                case Message.AllSlotsHarvested:
                    if(Farm.Tutorial.Step == 16) CompleteStep();
                    break;
                case Message.TranslateAll:
                    SetText();
                    break;
                case Message.TutorialStepComplete:
                    // Because the finished step is sent, Shop is dropped only when a step numbered
                    // 9 or higher completes, not when step 8 does.
                    if(ExtensionMethods.Get<long>(parameters, 0) > 8) pages.Remove(Page.Shop);
                    break;
            }
        }

        private void SetText () {
            // A positive Count is inserted into the translated text's first placeholder; otherwise
            // the translation is shown as is. Both labels get the same string.
            if(Farm.Tutorial.CurrentStep.Count > 0){
                text.SetText(string.Format(ExtensionMethods.Translate(Farm.Tutorial.CurrentStep.Id), Farm.Tutorial.CurrentStep.Count.ToFormatNumberFarm(3)));
                textSize.SetText(string.Format(ExtensionMethods.Translate(Farm.Tutorial.CurrentStep.Id), Farm.Tutorial.CurrentStep.Count.ToFormatNumberFarm(3)));
            }
            else
            {
                text.SetText(ExtensionMethods.Translate(Farm.Tutorial.CurrentStep.Id));
                textSize.SetText(ExtensionMethods.Translate(Farm.Tutorial.CurrentStep.Id));
            }
        }

        /// <summary>
        /// launched stays set until the step completes or goes back, so the delayed ShowStep is
        /// scheduled only once per step.
        /// </summary>
        private void Check () {
            if(launched || active) return;
            switch(Farm.Tutorial.Step){
                // Steps 5 and 10 wait for the Base page, steps 16 and 17 for Harvest, and every
                // other step launches immediately.
                case 5:
                case 10:
                    launched = ExtensionsBase.Instance<IUI>(StaticType.UI).CurrentPage == Page.Base;
                    break;
                case 16:
                case 17:
                    launched = ExtensionsBase.Instance<IUI>(StaticType.UI).CurrentPage == Page.Harvest;
                    break;
                default:
                    launched = true;
                    break;
            }
            if(launched) DelayedAction(firstTask ? 0 : 1.4f, ShowStep);
        }

        /// <summary>
        /// Steps 2, 4, 10, 12, 15 and 16 have no case here; they finish only through Reaction.
        /// </summary>
        private void CheckActive () {
            if(!active) return;
            bool complete = false;
            bool back = false;
            switch(Farm.Tutorial.Step){
                case 0:
                    complete = Farm.OpenedSlots == Farm.Tutorial.CurrentStep.Count;
                    break;
                case 1:
                    complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
                    break;
                case 3:
                    complete = (Farm.Slots.Items[0] as DataSlotFarm).SeedsCount >= Farm.Tutorial.CurrentStep.Count;
                    break;
                case 5:
                    // Step 5 is also skipped past when the slot target of step 6 is already met.
                    // For example, if step 6's Count is 3 and 3 slots are open, step 5 completes
                    // even without enough gold.
                    complete = Farm.OpenedSlots >= Farm.Tutorial.NextStep.Count || Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
                    break;
                case 6:
                    complete = Farm.OpenedSlots >= Farm.Tutorial.CurrentStep.Count;
                    // If the slot target is unmet and gold falls below step 5's threshold, the
                    // tutorial returns to step 5 so the player earns gold again.
                    back = !complete && Farm.Gold.Value < Farm.Tutorial.PreviousStep.Count;
                    break;
                case 7:
                    complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
                    break;
                case 8:
                    // Step 8 only completes by opening the Shop page; here it can only fall back
                    // when gold drops below step 7's amount.
                    complete = false;
                    back = !complete && Farm.Gold.Value < Farm.Tutorial.PreviousStep.Count;
                    break;
                case 9:
                    complete = Farm.Bonuses.GetItem<DataBonusFarm>("pBonus.automation.0").Grade > 0;
                    break;
                case 11:
                    complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
                    break;
                case 13:
                    complete = Farm.Gold.Value >= Farm.Tutorial.CurrentStep.Count;
                    break;
                case 14: 
                    complete = Farm.OpenedSlots == Farm.Tutorial.CurrentStep.Count;
                    break;
            }
            // back is only set when complete is false, so at most one of the two calls runs per
            // tick.
            if(back) BackStep();
            if(complete) CompleteStep();
        }
    }
}
