/*
 * Window that shows a newly obtained merge unit: its translated name, its icon and one row with
 * the unit's earning value. AfterShow reads the unit from the first show parameter and calls
 * UpdateInfo. UpdateInfo fills the label and icon, then rebuilds the list of item views through
 * UpdateCharacters. Each call destroys the views from the previous call, so showing the window
 * again does not stack rows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class WindowUnitFreeUpgradeWowMergeGame : UI.Window
    {
        [SerializeField]
        private TMPro.TextMeshProUGUI       txtNewUnitName;
        [SerializeField]
        private UnityEngine.UI.Image       imgNewUnitIcon;
        [SerializeField]
        private RectTransform           cntCharacterPlacer;
        //=======================================================================
        private ReferenceUnit newUnit;
        /// <summary>
        /// Item views created for the current unit; the window owns them and destroys them in
        /// ClearDescriptors.
        /// </summary>
        private List<IUIItem> charDescriptors;
        //=======================================================================
        #region Window

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // The caller must pass a ReferenceUnit at index 0; UpdateInfo dereferences it without
            // a null check.
            this.newUnit = parameters.Get<ReferenceUnit>(0);
            
            this.UpdateInfo(this.newUnit);
        }
        //=======================================================================

        private void UpdateInfo(ReferenceUnit unit)
        {
            if (this.txtNewUnitName != null)
            {
                this.txtNewUnitName.text = unit.Name.Translate();
            }

            if (this.imgNewUnitIcon != null)
            {
                // Loads the sprite at the path that GetIcon builds from the "slot" and "hr"
                // arguments. The image keeps its previous sprite if loading returns null.
                Sprite sprite = this.ResourcesLoader.Load<Sprite>(unit.GetIcon("slot", "hr"));
                
                if (sprite != null)
                {
                    this.imgNewUnitIcon.sprite = sprite;
                }
            }

            this.UpdateCharacters(unit);
        }
        //=======================================================================

        private void UpdateCharacters(ReferenceUnit unit)
        {
            // The list is created lazily on the first show; on later shows the old views are
            // destroyed first.
            if (charDescriptors == null)
            {
                charDescriptors = new List<IUIItem>();
            }
            else
            {
                this.ClearDescriptors();
            }
            // Casts the unit's Data to DataUnitMerge, so the unit must carry merge data that has
            // an Earning setting; the row shows that setting's current value.
            charDescriptors.Add(this.CreateCharacterView("character_earning".Translate(), ((DataUnitMerge)unit.Data).Reference.Settings[SettingName.Earning].current));
        }
        //=======================================================================

        private void ClearDescriptors()
        {
            if (this.charDescriptors != null)
            {
                foreach (IUIItem item in this.charDescriptors)
                {
                    // Destroys each view's object before the list is cleared, so no view stays on
                    // screen without a reference.
                    item.DestroySelf();
                }
                
                this.charDescriptors.Clear();
            }
        }
        //=======================================================================

        private IUIItem CreateCharacterView(string charLabel, float charValue)
        {
            return UIItemType.ItemEarningView.Create(this.cntCharacterPlacer, charLabel, charValue);
        }
    
        #endregion //Window
        
        //=======================================================================
    }
}
