/*
 * Offers up to three randomly chosen unbought heroes for skin rental in a window. AfterShow picks
 * the heroes and then calls UpdateData, which replaces any earlier offer items with one new item
 * per hero under skinsOfferPlacer. If no unbought hero exists, the window closes itself. Reaction
 * handles a click on an offer item by raising a RentSkin event and closing the window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyreLor;
using CyreLor.UI;
using System.Collections.Generic;
using System.Linq;

namespace CyreLor.CROWD
{
    public class WindowRentSkins : Window
    {        
        [SerializeField] private RectTransform skinsOfferPlacer;

        private List<DataUnitHero> dataUnitHeroes;
        private List<ItemSkinOffer> skinOfferItems;
        /// <summary>
        /// Maps each offered hero's Id to its hero data. It is rebuilt together with the offer
        /// items.
        /// </summary>
        private Dictionary<string, DataUnitHero> heroesOffer;

        private DataUnitsHero allUnits;

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            if (message == Message.ItemClick)
            {
                if (parameters.Get<Page>(0) == Page.SkinOffer)
                {
                    Debug.LogError("Rent Skin OnClick Not Implemented");

                    Event(Message.RentSkin, parameters.Get<DataUnitHero>(0));

                    this.Close();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            // The page from the second parameter becomes the close target only when it is not
            // None. Otherwise the current pageOnClose is kept.
            var page = parameters.Get<Page>(1);

            if (page != Page.None)
            {
                pageOnClose = page;
            }

            // The hero list is fetched on the first show and reused on later shows.
            if (allUnits == null)
            {
                allUnits = this.GetDatas<DataUnitsHero>(ReferenceType.Units);
            }

            dataUnitHeroes = new List<DataUnitHero>();

            DataUnitHero unitHeroItem = null;

            // Stops at three heroes, or earlier when every unbought hero is already picked. For
            // example, with two unbought heroes the list ends with two.
            while (dataUnitHeroes.Count < 3 && allUnits.Items.Any(i => ((DataUnitHero)i).Bought == false && dataUnitHeroes.Contains(i as DataUnitHero) == false))
            {
                unitHeroItem = allUnits.Random;

                // Random draws can repeat or hit bought heroes, and such draws are simply skipped.
                if (unitHeroItem.Bought == false && dataUnitHeroes.Contains(unitHeroItem) == false)
                {
                    dataUnitHeroes.Add(unitHeroItem);
                }
            }

            UpdateData();
        }

        private void UpdateData()
        {
            if (dataUnitHeroes != null && dataUnitHeroes.Count > 0)
            {
                // Items from an earlier show are destroyed first, so reopening the window does not
                // stack old offers.
                if (skinOfferItems != null && skinOfferItems.Count > 0)
                {
                    foreach (var item in skinOfferItems)
                    {
                        item.DestroySelf();
                    }

                    skinOfferItems.Clear();
                }

                if (skinOfferItems == null)
                {
                    skinOfferItems = new List<ItemSkinOffer>();
                }

                if (heroesOffer != null && heroesOffer.Count > 0)
                {
                    heroesOffer.Clear();
                }

                if (heroesOffer == null)
                {
                    heroesOffer = new Dictionary<string, DataUnitHero>();
                }

                foreach (var item in dataUnitHeroes)
                {
                    var itemSkin = skinsOfferPlacer.Create<ItemSkinOffer>(UIItemType.ItemSkinInformer, item);
                    // Dictionary.Add throws if two offered heroes share the same Id.
                    heroesOffer.Add(item.Id, item);

                    skinOfferItems.Add(itemSkin);
                }
            }
            else
            {
                // Reached when no unbought hero was found.
                this.Close();
            }
        }
    }
}
