/*
 * Window that congratulates the player on an upgrade: it shows the description and icon of the
 * current grade of a permanent bonus. AfterShow reads the bonus from the first show parameter and
 * fills the UI only when a current grade exists.
 */
using UnityEngine;

namespace CyreLor
{
    public class WindowUpgradeCongratulateMergeGame : UI.Window
    {
        [SerializeField]
        private TMPro.TextMeshProUGUI       txtUpgradeDescription;
        [SerializeField]
        private UnityEngine.UI.Image       imgUpgradeIcon;
        
        private DataPermanentBonus      bonus;
        private ReferenceBonusGrade     bonusGrade;
        //=======================================================================

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            this.bonus = parameters.Get<DataPermanentBonus>(0);
            
            // A missing bonus or a bonus without a current grade leaves bonusGrade null, and the
            // UI keeps its previous contents.
            this.bonusGrade = this.bonus?.CurrentGrade;

            if (this.bonusGrade != null)
            {
                this.UpdateInfo(this.bonusGrade);
            }
        }
        //=======================================================================

        private void UpdateInfo(ReferenceBonusGrade curBonus)
        {
            if (this.txtUpgradeDescription != null)
            {
                // Description is assigned as it is, without being passed through Translate.
                this.txtUpgradeDescription.text = curBonus.Description;
            }

            if (this.imgUpgradeIcon != null)
            {
                // If no sprite loads from the grade's icon path, the image keeps its current
                // sprite.
                Sprite sprite = this.ResourcesLoader.Load<Sprite>(curBonus.Icon);
                
                if (sprite != null)
                {
                    this.imgUpgradeIcon.sprite = sprite;
                }
            }
        }
        //=======================================================================
    }
}
