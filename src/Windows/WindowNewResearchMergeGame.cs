/*
 * Announces a newly researched unit. AfterShow takes the unit from parameter slot 0, and
 * UpdateInfo fills in its translated name and icon. When the unit has a next unit, UpdateInfo also
 * shows that unit's hidden icon. UpdateCharacters then rebuilds the characteristic rows under
 * cntCharacterPlacer: one earning row with a per-second suffix, and the rows from an earlier show
 * are destroyed first.
 */
using System.Collections.Generic;
using CyreLor;
using CyreLor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
    public class WindowNewResearchMergeGame : Window
    {
        #region Components
        [SerializeField]
        private TextMeshProUGUI txtNewUnitName = null;
        [SerializeField]
        private Image imgNewUnitIcon = null;
        [SerializeField]
        private Image imgNexUnitHiddenIcon = null;
        [SerializeField]
        private RectTransform cntCharacterPlacer = null;
        #endregion Components

        #region Collections
        private ReferenceUnit newUnit = null;
        private List<IUIItem> charDescriptors = null;
        #endregion Collections

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            newUnit = parameters.Get<ReferenceUnit>(0);

            UpdateInfo(newUnit);
        }

        /// <summary>
        /// The unit must not be null: its Name is read whenever the name text is assigned, and
        /// UpdateCharacters always reads its Data.
        /// </summary>
        private void UpdateInfo(ReferenceUnit unit)
        {
            if (txtNewUnitName != null)
            {
                txtNewUnitName.text = unit.Name.Translate();
            }

            Sprite sp;
            if (imgNewUnitIcon != null)
            {
                // The icon is replaced only when the sprite loads; otherwise the previous sprite
                // stays.
                sp = ResourcesLoader.Load<Sprite>(unit.GetIcon("slot", "hr"));
                if (sp != null)
                {
                    imgNewUnitIcon.sprite = sp;
                }
            }

            if (imgNexUnitHiddenIcon != null)
            {
                var isShow = false;

                if (unit.NextUnit != null)
                {
                    isShow = true;

                    sp = ResourcesLoader.Load<Sprite>(unit.NextUnit.GetIcon("hidden", ""));
                    if (sp != null)
                    {
                        imgNexUnitHiddenIcon.sprite = sp;
                    }
                }
                else
                {
                    isShow = false;
                }

                // Hides the whole hidden-icon block when there is no next unit to hint at.
                imgNexUnitHiddenIcon.transform.parent.gameObject.SetActive(isShow);
            }

            UpdateCharacters(unit);
        }

        private void UpdateCharacters(ReferenceUnit unit)
        {
            // The first show creates the list; later shows destroy the old rows so they don't pile
            // up in the placer.
            if (charDescriptors == null)
            {
                charDescriptors = new List<IUIItem>();
            }
            else
            {
                ClearDescriptors();
            }

            // The earning value comes from the unit's merge reference settings; unit.Data must be
            // a DataUnitMerge or the cast throws.
            charDescriptors.Add(CreateCharacterView("character_earning".Translate(), ((DataUnitMerge)unit.Data).Reference.Settings[SettingName.Earning].current));
        }

        private void ClearDescriptors()
        {
            if (charDescriptors != null)
            {
                foreach (var item in charDescriptors)
                {
                    item.DestroySelf();
                }
                charDescriptors.Clear();
            }
        }

        private IUIItem CreateCharacterView(string charLabel, float charValue, bool isUnactive = false)
        {
            // The value is shown with a "/" plus the translated seconds label, as a per-second
            // rate.
            return UIItemType.ItemEarningView.Create(cntCharacterPlacer, charLabel, charValue, isUnactive, "/" + "label_sec".Translate());
        }

        private void OnDisable()
        {
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
