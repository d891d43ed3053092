/*
 * Draws a plant card from a DataPlant: a square grid of part tiles coloured by level, divider
 * lines between them, four corner locks while the plant is at level -1, a part counter and a
 * profit bonus label. Initialize stores the loot box, page, slot and plant from its parameters and
 * calls UpdateUI, which builds the grid on first use and recolours it afterwards. On the crops
 * page the card either plays a part-found animation that upgrades the plant, or subscribes
 * UpdateUI to the plant's part and level events, which DestroySelf removes again. A click on the
 * pick-plant page assigns the plant to the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CyreLor;
using CyreLor.FARM;
using CyreLor.UI.FARM;
using TMPro;
using DG.Tweening;
using System.Collections;

namespace CyreLor.UI.FARM
{
    public class ItemPickPlant : UIBase, IUIItemRect
    {
        /// <summary>
        /// fullLock is hidden on every UpdateUI call; its text takes the single entry of the lock
        /// message list.
        /// </summary>
        [SerializeField] private RectTransform fullLock;
        /// <summary>
        /// The four corner locks stand for parts 0 to 3, matching bits 1, 2, 4 and 8 of UnlockState
        /// while Level is -1.
        /// </summary>
        [SerializeField] private RectTransform lockTL;
        [SerializeField] private RectTransform lockTR;
        [SerializeField] private RectTransform lockBL;
        [SerializeField] private RectTransform lockBR;
        /// <summary>
        /// Template cloned for each grid tile under bgrPartsParent, whose width fixes the tile
        /// size.
        /// </summary>
        [SerializeField] private RectTransform partBgr;
        [SerializeField] private RectTransform bgrPartsParent;
        [SerializeField] private RectTransform linesParent;

        [SerializeField] private Image inner;
        [SerializeField] private Image allLocksBgr;
        [SerializeField] private Image partsBgr;
        /// <summary>
        /// Marker that flies from above the card onto the found part in AnimatePartCoroutine.
        /// </summary>
        [SerializeField] private Image duplicateNotifier;
        [SerializeField] private Image border;

        [SerializeField] private RectTransform lineV;
        [SerializeField] private RectTransform lineH;
        [SerializeField] private TextMeshProUGUI fullLockText;
        [SerializeField] private Image icon;
        [SerializeField] private Button button;
        [SerializeField] private RectTransform profitBonus;
        [SerializeField] private TextMeshProUGUI profitBonusText;
        [SerializeField] private TextMeshProUGUI countText;


        private bool collectionMode;
        private DataPlant dataPlant;
        private DataPlants dataPlants;
        private DataSlotFarm dataSlot;
        private Page page;
        private DataLootBoxFarm lootBox;
        private RectTransform rect;
        /// <summary>
        /// Tiles and lines built by UpdateUI are kept so later calls recolour them instead of
        /// instantiating again; all are destroyed and rebuilt when the plant's part count no longer
        /// matches.
        /// </summary>
        private List<RectTransform> parts = new List<RectTransform>();
        private List<RectTransform> linesV = new List<RectTransform>();
        private List<RectTransform> linesH = new List<RectTransform>();

        public int ID { get => 0; set { } }
        public UIItemType ItemType => UIItemType.ItemPickPlant;
        public RectTransform Rect
        {
            get
            {
                if (rect is null) { rect = GetComponent<RectTransform>(); }
                return rect;
            }
        }

        /// <summary>
        /// Unsubscribing first keeps the plant's events from calling UpdateUI on a destroyed card;
        /// removing a handler that was never added does nothing.
        /// </summary>
        public void DestroySelf()
        {
            if (dataPlant != null) 
            { 
                dataPlant.OnPartUnlocked -= UpdateUI; 
                dataPlant.OnLevelUp -= UpdateUI; 
            }
            Destroy(gameObject);
        }

        public void Initialize(params object[] parameters)
        {
            lootBox = parameters.Get<DataLootBoxFarm>(0);
            page = parameters.Get<Page>(0);
            dataPlants = ExtensionsBase.GetDatas<DataPlants>(ReferenceType.Plants);
            collectionMode = parameters.Get<bool>(0);
            dataSlot = parameters.Get<DataSlotFarm>(0);
            dataPlant = parameters.Get<DataPlant>(0);

            // Only the pick-plant page sizes the card from a Vector2 parameter; other pages keep
            // the prefab size.
            if(page == Page.PickPlant) { Rect.sizeDelta = parameters.Get<Vector2>(0); } 


            // UpdateUI runs before the null check so the lock text is set even on a card without a
            // plant.
            UpdateUI();

            if (dataPlant is null) { return; }

            // Plants still at level -1 get no click listener, so only unlocked plants can be
            // picked.
            if (dataPlant.Level >= 0) 
            {
                button.onClick.AddListener(OnClick); 
            }
            switch (page)
            {
                case Page.Crops:
                    // With the bool parameter true the card animates one found part and does not
                    // subscribe; otherwise it follows later unlocks and level ups through the
                    // plant's events.
                    if (parameters.Get<bool>(0)) 
                    {
                        StartCoroutine(AnimatePartCoroutine());
                    }
                    else 
                    { 
                        dataPlant.OnPartUnlocked += UpdateUI; 
                        dataPlant.OnLevelUp += UpdateUI; 
                    }
                    break;
            }
        }


        private IEnumerator AnimatePartCoroutine()
        {
            // The plant chooses the part and reports whether it is a duplicate; the first argument
            // is true unless the loot box name contains "golden".
            int part = dataPlant.GetRandomUpgradable(!lootBox.Reference.Name.Contains("golden"), out bool duplicate);

            // The marker rises 250 units in 0.3 s, spins 360 degrees plus a random extra in a
            // random direction, and fades in over 0.1 s.
            DOTween.SetEase(DOTween.DOLocalMove(duplicateNotifier.rectTransform, new Vector3(0f, 250f, 0f), 0.3f), Ease.OutCubic);
            DOTween.SetEase(DOTween.DORotate(duplicateNotifier.rectTransform, new Vector3(0f, 0f, ((ExtensionMethods._50x50() ? -1 : 1)) * (360 + ExtensionMethods.GetRnd(1000))), 0.6f, RotateMode.Fast), Ease.OutCubic);
            DOTween.SetEase(DOTween.To(() => duplicateNotifier.color, (Color x) => duplicateNotifier.color = x, Color.white.SetAlpha(1f), 0.1f), Ease.Linear);

            yield return new WaitForSeconds(0.3f);

            RectTransform target = null;

            // At level -1 the part is one of the four corner locks. The marker lands on it, then
            // after 0.3 s the lock spins away to an offset of 100 plus a random amount on each
            // axis, each with a random sign, and fades from 0.4 s.
            if (dataPlant.Level == -1)
            {
                switch (part)
                {
                    case 0: target = lockTL; break;
                    case 1: target = lockTR; break;
                    case 2: target = lockBL; break;
                    case 3: target = lockBR; break;
                }
                
                DOTween.SetEase(DOTween.DOLocalMove(duplicateNotifier.rectTransform, target.localPosition, 0.3f), Ease.InCubic);
                DOTween.SetEase(DOTween.DORotate(target, new Vector3(0f, 0f, ((ExtensionMethods._50x50() ? -1 : 1)) * (360 + ExtensionMethods.GetRnd(1000))), 0.2f, RotateMode.Fast).SetDelay(0.3f), Ease.Linear);
                DOTween.SetEase(DOTween.DOLocalMove(target, new Vector3(((ExtensionMethods._50x50() ? -1 : 1) * (100 + ExtensionMethods.GetRnd(200))), ((ExtensionMethods._50x50() ? -1 : 1) * (100 + ExtensionMethods.GetRnd(200))), 0f), 0.2f).SetDelay(0.3f), Ease.OutSine);

                CanvasGroup cg = target.GetComponent<CanvasGroup>();

                DOTween.SetEase(DOTween.To(() => cg.alpha, (float z) => cg.alpha = z, 0f, 0.1f).SetDelay(0.4f), Ease.Linear);
                yield return new WaitForSeconds(0.3f);
                // This matches UpdateUI, which shows the lock background only while no part is
                // unlocked.
                allLocksBgr.gameObject.SetActive(false);
            }
            else
            {
                // From level 0 up the part indexes the tiles UpdateUI built, so the grid must
                // already exist; the tile fades to the colour of Level + 1 over 0.5 s.
                target = parts[part];
                DOTween.SetEase(DOTween.DOLocalMove(duplicateNotifier.rectTransform, target.localPosition, 0.3f), Ease.InCubic);
                yield return new WaitForSeconds(0.3f);

                Image targetImage = target.GetComponent<Image>();
                DOTween.To(() => targetImage.color, (Color x) => targetImage.color = x, dataPlants.Reference.plantLevelsColors[dataPlant.Level + 1], 0.5f);
            }

            DOTween.SetEase(DOTween.To(() => duplicateNotifier.color, (Color z) => duplicateNotifier.color = z, Color.white.SetAlpha(0f), 0.1f), Ease.OutSine);

            // The plant is upgraded only after the visuals have run, and the UI is then told a
            // part was found, along with the duplicate flag.
            dataPlant.UpgradeAt(part);
            ExtensionsBase.Reaction(StaticType.UI, Message.PartFound, dataPlant, duplicate);

            // When this part completes the plant, the border tweens to the border colour of the
            // Level read after UpgradeAt.
            if (dataPlant.Completed)
            { 
                DOTween.To(() => border.color, (Color x) => border.color = x, dataPlants.Reference.plantLevelsColorsBorder[dataPlant.Level], 0.5f); 
            }


            // The counter is refreshed here because this path never subscribes UpdateUI. It counts
            // set bits among the first PartsCount bits of UnlockState, e.g. 0b1011 with 4 parts
            // shows "3/4", and no set bits show an empty text.
            int count = 0;
            for (int i = 0; i < dataPlant.PartsCount; i++)
            {
                if ((dataPlant.UnlockState & (1 << i)) != 0)
                {
                    count++;
                }
            }
            countText.SetText(count == 0 ? "" : (count + "/" + dataPlant.PartsCount));

            profitBonus.gameObject.SetActive(dataPlant.Level >= 1);
            // The bonus shows how far ProfitsLevelBonus lies above 1 as a percentage, e.g. 1.25
            // gives 25 before formatting, with a leading "+".
            profitBonusText.SetText(dataPlant.Level >= 1 ? "+" + ((dataPlant.ProfitsLevelBonus - 1) * 100d).ToFormatNumberFarm(3) + "%" : "");
        }

        private void UpdateUI()
        {
            List<string> strs = new List<string>()
            {
                "Coming soon!",
            };

            // The list has one entry, so the random pick always returns it.
            fullLockText.SetText(strs.GetAtRandom());
            if (dataPlant is null) { return; }

            icon.overrideSprite = ResourcesLoader.Load<Sprite>(dataPlant.Reference.Icon);
            // The lock background shows only for a plant at level -1 with no part unlocked yet.
            allLocksBgr.gameObject.SetActive(dataPlant.Level == -1 && dataPlant.UnlockState == 0);

            fullLock.gameObject.SetActive(false);

            long unlockState = dataPlant.UnlockState;

            // Level -1 is clamped to 0, so locked plants use the first border and inner colours.
            border.color = dataPlants.Reference.plantLevelsColorsBorder[Mathf.Max(0, dataPlant.Level)];
            inner.color = dataPlants.Reference.plantLevelsColors[Mathf.Max(0, dataPlant.Level)];

            bool newly = false;
            // The grid is pEdge by pEdge, pEdge being the whole square root of PartsCount, e.g. 9
            // parts give 3.
            int pEdge = (int)Mathf.Sqrt(dataPlant.PartsCount);

            // Tiles share the width with 2-unit gaps around and between them, pEdge + 1 gaps in
            // all; e.g. width 100 and pEdge 3 give (100 - 8) / 3, about 30.67.
            float partSize = (bgrPartsParent.rect.width - (2 * (pEdge + 1))) / pEdge;

            RectTransform target = null;

            int count = 0;
            for (int i = 0; i < dataPlant.PartsCount; i++)
            {
                if ((dataPlant.UnlockState & (1 << i)) != 0)
                {
                    count++;
                }
            }
            countText.SetText(count == 0 ? "" : (count + "/" + dataPlant.PartsCount));
            partsBgr.gameObject.SetActive(dataPlant.Level >= 0);
            // The parts background stays black until the plant is completed, then takes its level
            // colour, which shows through the tiles made transparent below.
            partsBgr.color = !dataPlant.Completed ? Color.black : dataPlants.Reference.plantLevelsColors[dataPlant.Level];

            // Each corner lock stays visible while its bit in UnlockState is clear.
            if (dataPlant.Level == -1)
            {
                lockTL.gameObject.SetActive((unlockState & 1) == 0);
                lockTR.gameObject.SetActive((unlockState & 2) == 0);
                lockBL.gameObject.SetActive((unlockState & 4) == 0);
                lockBR.gameObject.SetActive((unlockState & 8) == 0);
                linesParent.gameObject.SetActive(false);
            }
            else 
            { 
                linesParent.gameObject.SetActive(true);

                lockTL.gameObject.SetActive(false);
                lockTR.gameObject.SetActive(false);
                lockBL.gameObject.SetActive(false);
                lockBR.gameObject.SetActive(false);

                profitBonus.gameObject.SetActive(dataPlant.Level >= 1);
                profitBonusText.SetText(dataPlant.Level >= 1 ? "+" + ((dataPlant.ProfitsLevelBonus - 1) * 100d).ToFormatNumberFarm(3) + "%" : "");

                // A changed part count, including the first call with an empty list, destroys all
                // tiles and lines so they are rebuilt for the new grid size.
                if (parts.Count != dataPlant.PartsCount)
                {
                    newly = true;
                    for (int i = 0; i < parts.Count; i++) { Destroy(parts[i].gameObject); }
                    parts.Clear();
                    for (int i = 0; i < linesV.Count; i++) { Destroy(linesV[i].gameObject); }
                    linesV.Clear();
                    for (int i = 0; i < linesH.Count; i++) { Destroy(linesH[i].gameObject); }
                    linesH.Clear();
                }

                for (int i = 0; i < dataPlant.PartsCount; i++)
                {
                    if (!newly) 
                    { 
                        target = parts[i];
                    }
                    else
                    { 
                        target = Instantiate(partBgr, bgrPartsParent);
                        target.name = "Bgr_" + i;
                        // Tile i sits in column i % pEdge and row i / pEdge, e.g. i 5 with pEdge 3
                        // is column 2, row 1.
                        target.anchoredPosition = new Vector2(ExtensionMethods.GetCenteredItemPos(pEdge, i % pEdge, partSize, 2), ExtensionMethods.GetCenteredItemPos(pEdge, i / pEdge, partSize, 2));
                        target.sizeDelta = new Vector2(partSize, partSize);
                        // On the crops page tiles are scaled to 0.7 and sized by 1 / 0.7, so their
                        // drawn size stays partSize.
                        if (page == Page.Crops)
                        {
                            target.localScale = new Vector3(0.7f, 0.7f);
                            target.sizeDelta = new Vector2(partSize / 0.7f, partSize / 0.7f);
                        }
                        parts.Add(target);
                    }
                    // Locked parts take the current level colour and unlocked ones the next, so
                    // plantLevelsColors needs an entry at Level + 1; a completed plant makes every
                    // tile transparent.
                    int part = (dataPlant.UnlockState & (1 << i)) == 0 ? dataPlant.Level : dataPlant.Level + 1;
                    target.GetComponent<Image>().color = dataPlants.Reference.plantLevelsColors[part].SetAlpha(dataPlant.Completed ? 0f : 1f);
                }

                // Each direction has pEdge - 1 inner lines: indexes 0 and pEdge are the outer
                // edges and are skipped, so line i is stored at i - 1. Lines are rebuilt whenever
                // their count differs from pEdge - 1.
                newly = (pEdge - 1) != linesV.Count;
                for (int i = 0; i < pEdge + 1; i++)
                {
                    if (i == 0 || i == pEdge) { continue; }
                    if (!newly) 
                    { 
                        target = linesV[i - 1];
                    }
                    else 
                    {
                        target = Instantiate(lineV, linesParent);
                        target.name = "LineV_" + i;
                        // Lines use the same placement helper as tiles, with the size and spacing
                        // arguments swapped, and span the full grid length pEdge * partSize.
                        target.anchoredPosition = new Vector2(ExtensionMethods.GetCenteredItemPos(pEdge + 1, i, 2f, partSize), 0f);
                        target.sizeDelta = new Vector2(2f, pEdge * partSize);
                        linesV.Add(target);
                    }

                    // Lines vanish together with the tiles once the plant is completed, and
                    // otherwise keep their own colour at full alpha.
                    target.GetComponent<Image>().color = target.GetComponent<Image>().color.SetAlpha(dataPlant.Completed ? 0f : 1f);
                }
                newly = (pEdge - 1) != linesH.Count;
                for (int i = 0; i < pEdge + 1; i++)
                {
                    if (i == 0 || i == pEdge) { continue; }
                    if(!newly)
                    { 
                        target = linesH[i - 1];
                    }
                    else 
                    {
                        target = Instantiate(lineH, linesParent);
                        target.name = "LineH_" + i;
                        target.anchoredPosition = new Vector2(0f, ExtensionMethods.GetCenteredItemPos(pEdge + 1, i, 2f, partSize));
                        target.sizeDelta = new Vector2(pEdge * partSize, 2f);
                        linesH.Add(target);
                    }
                    
                    target.GetComponent<Image>().color = target.GetComponent<Image>().color.SetAlpha(dataPlant.Completed ? 0f : 1f);
                }
            }
        }

        public void Move(int index)
        {
            
        }

        private void OnClick()
        {
            // Clicks do nothing off the pick-plant page; there the UI returns to the base page,
            // then the slot gets this plant's id along with Payer.
            if (page != Page.PickPlant) { return; }
            ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
            dataSlot.SetPlant(dataPlant.Reference.Id, Payer);
        }
    }
}
