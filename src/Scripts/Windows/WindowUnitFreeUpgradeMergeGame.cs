/*
 * Offers to level up the unit in a given slot, showing the current unit and its LevelUpUnit side
 * by side with an ads price and a gems price. The slot comes in as the first show parameter and is
 * kept for the button handlers. Each show destroys the previous price views and creates new ones.
 * Both buttons call LevelUp with an ads flag after a scale tween, and on success request the
 * UnitFreeUpgradeWow page; hiding updates the ads price requirement with the Payer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.UI;
using TMPro;

namespace CyreLor {
public class WindowUnitFreeUpgradeMergeGame : Window
{
    [SerializeField] private Image newUnitIcon;
    [SerializeField] private TextMeshProUGUI newUnitName;
    [SerializeField] private Image oldUnitIcon;
    [SerializeField] private TextMeshProUGUI oldUnitName;
    
    [SerializeField] private Button adsButton;
    [SerializeField] private RectTransform priceAdsPlacement;
    [SerializeField] private Button priceButton;
    [SerializeField] private RectTransform pricePlacement;

    private DataSlot dataSlot;
    
    private Coroutine timerRoutine;

    /// <summary>
    /// Price views from the last UpdateInfo, kept so the next show destroys them before creating
    /// new ones and views do not pile up in the placements.
    /// </summary>
    private List<IUIItem> prices;

    protected override void Awake()
    {
        base.Awake();
        adsButton.onClick.AddListener(OnTweenADSButton);
        priceButton.onClick.AddListener(TweenPriceButton);
    }

    protected override void AfterHide(params object[] parameters)
    {
        base.AfterHide(parameters);

        // The null checks skip the update when no slot was shown or the slot holds no unit.
        if (dataSlot != null && dataSlot.DataUnit != null)
        {
            dataSlot.DataUnit.Reference.AdsPriceLevelUp.Requirement.Update(this.Payer);
        }
    }
    
    protected override void AfterShow(params object[] parameters)
    {
        base.AfterShow(parameters);
        
        // The first show parameter must be the DataSlot whose unit is offered.
        dataSlot = parameters.Get<DataSlot>(0);
        UpdateInfo(dataSlot.DataUnit);
    }
    
    private void UpdateInfo(DataUnitMerge dataUnit)
    {
        if (prices != null)
        {
            foreach (var price in prices)
            {
                price.DestroySelf();
            }
        
            prices.Clear();
        }
        else
        {
            prices = new List<IUIItem>();
        }
        // The first entry is the ads price and the second the gems price.
        prices.Add(UIItemType.ItemPriceView.Create(priceAdsPlacement, dataUnit.Reference.AdsPriceLevelUp));
        prices.Add(UIItemType.ItemPriceView.Create(pricePlacement, dataUnit.Reference.InGemsPriceLevelUp));
        
        // The old side shows the current unit, the new side its LevelUpUnit, both with the icon
        // for "slot" and "hr".
        oldUnitIcon.sprite = ResourcesLoader.Load<Sprite>(dataUnit.Reference.GetIcon("slot", "hr"));
        oldUnitName.text = dataUnit.Reference.Name.Translate();

        newUnitIcon.sprite = ResourcesLoader.Load<Sprite>(dataUnit.Reference.LevelUpUnit.GetIcon("slot", "hr"));
        newUnitName.text = dataUnit.Reference.LevelUpUnit.Name.Translate();
    }

    private void OnTweenADSButton() => adsButton.transform.TweenScale(OnAdsButtonClick, TweenMode.PingPong);

    private void OnAdsButtonClick()
    {
        // True selects the ads payment; a false return is logged and shown as a warning, and the
        // Wow page is not requested.
        if (dataSlot.DataUnit.LevelUp(Payer, dataSlot, true) == false)
        {
            Debug.LogErrorFormat("Can't ads level up: {0}", dataSlot.DataUnit.Id);
            Event(Message.ShowWarning, "c_ads_no_video".Translate(), 2);

            return;
        }

        // On success the Wow page is opened with the unit's reference.
        ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.UnitFreeUpgradeWow, dataSlot.DataUnit.Reference);
    }

    private void TweenPriceButton() => priceButton.transform.TweenScale(OnPriceButtonClick, TweenMode.PingPong);

    private void OnPriceButtonClick()
    {
        // The gems path only logs a false return, with no warning and no shop page, unlike the ads
        // path here and the price path of the speed boost window.
        if (dataSlot.DataUnit.LevelUp(Payer, dataSlot, false) == false)
        {
            Debug.LogErrorFormat("Can't buy level up: {0}", dataSlot.DataUnit.Id);

            return;
        }
        
        ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.UnitFreeUpgradeWow, dataSlot.DataUnit.Reference);
    }
}
}
