/*
 * Shows a short-lived panel for a reward of type IPrice passed in the show parameters. AfterShow
 * stores the reward, and UpdateData loads its icon sprite and translated name into the assigned
 * widgets, then calls Close with showTime. Reaction runs the same path again when a SetPage
 * message for one of this window's pages arrives while the panel is already on screen.
 */
using TMPro;
using CyreLor.UI;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.HERO
{
    public class PanelBonusItem : Window
    {
        [Range(1f, 59f), SerializeField]
        private int showTime = 2;

        [SerializeField]
        private Image bonusIcon;

        [SerializeField]
        private TextMeshProUGUI bonusName;

        private IPrice reward;

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            reward = parameters.Get<IPrice>(0);
            
            UpdateData();
        }

        /// <summary>
        /// When reward is null the widget updates are skipped, but the Close call at the end still
        /// runs.
        /// </summary>
        private void UpdateData()
        {
            if (reward != null)
            {
                if (bonusIcon != null)
                {
                    Sprite icon = ResourcesLoader.Load<Sprite>(reward.Icon);
                    if (icon != null)
                    {
                        bonusIcon.sprite = icon;
                    }
                }

                if (bonusName != null)
                {
                    // An empty TextRight is only logged, and its translation is still assigned
                    // below.
                    if (reward.TextRight.IsNullOrEmpty())
                    {
                        Debug.LogError($"Text Right for reward in PanelBonusItem is null or empty!");
                    }
                    
                    bonusName.text = reward.TextRight.Translate();
                }
            }
            Close(showTime);
        }
        
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            if (message == Message.SetPage && onScreen && pages.Contains(parameters.Get<Page>(0)))
            {
                AfterShow(parameters);
            }
        }
    }
}
