/*
 * Plays the farm game end to end through a scripted Player and checks what it shows. Each test
 * starts the game with StartFarm.Create, sends text commands such as "tap <path>" and "wait
 * <seconds>", then checks three things: the rendered screen text, the current UI page, and the
 * data objects reached through ReferenceType lookups. The helpers build on each other in order:
 * Start, then Garden, then Planted or GardenAfterTutorial. A later Start in the same test loads
 * what the earlier run saved, which is how restarts and time away are covered. Many tests skip
 * real waiting by changing data directly, such as resource increments or timestamps moved back,
 * and then "wait" so the game picks the change up.
 */
using System;
using System.IO;
using CyreLor;
using CyreLor.FARM;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // Farm of Dreams from its start, through the player's commands (jobs F1–F18 of the farm).
    public class FarmTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so this constructor runs once
        /// per test. Each test therefore gets its own empty save folder. Every Start within that
        /// test loads and saves there, and no test sees another test's profile.
        /// </summary>
        public FarmTests()
        {
            // The "N" format gives 32 hex digits without hyphens, so the folder name is a single
            // path segment under the system temp folder's "games-tests" directory.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Serves for both a first start and a restart. With no save in the test's folder the game
        /// starts fresh; with a save it resumes from it, as F1 checks with the gold value.
        /// </summary>
        private static Player Start()
        {
            var player = new Player();
            player.Start(StartFarm.Create);
            // One simulated second lets startup run before any caller reads the screen or the
            // current page. Tests assert right after Start, for example on the privacy window or
            // the idle-result page.
            player.Execute("wait 1");
            return player;
        }

        /// <summary>
        /// Returns the live resource object for an id. Tests read its Value and call Increment on
        /// it, and a following "wait" lets the game react to the change.
        /// </summary>
        private static DataResource Resource(string id) => ReferenceType.Resources.GetData<DataResource>(id);

        [Fact]
        public void F1_StartAsksPrivacyOnceThenShowsTheGardenAndKeepsTheSave()
        {
            var player = Start();
            Assert.Contains("WindowPrivacyPolicy", player.Screen());

            player.Execute("tap btnAgree");
            player.Execute("wait 1");
            var screen = player.Screen();
            // The garden shows exactly nine beds, Slot_0 through Slot_8, matching the nine
            // DataSlotFarm items checked two lines below.
            for (var i = 0; i < 9; i++)
                Assert.Contains($"WindowGarden/slotsParent/Slot_{i}", screen);
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Equal(9, ReferenceType.Slots.GetDatas<DataSlotsFarm>().Items.Count);
            Assert.Contains("WindowResources/goldValue: text \"100\"", screen);
            Assert.Contains("WindowResources/gemsValue", screen);
            Assert.Contains("WindowResources/seedsValue", screen);

            // Gold goes from the starting 100 to 105. The short wait that follows gives the game
            // time to write the save before the restart reads it.
            Resource("resources.gold").Increment(5);
            player.Execute("wait 0.1");

            // This second Start uses the same save folder. The privacy window must not come back,
            // and the gold must be the saved 105 rather than a fresh 100.
            player = Start();
            Assert.DoesNotContain("WindowPrivacyPolicy", player.Screen());
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Equal(105, Resource("resources.gold").Value);
        }
    

        // The garden after a first start: agree to the privacy policy.
        private static Player Garden()
        {
            var player = Start();
            player.Execute("tap btnAgree");
            player.Execute("wait 1");
            return player;
        }

        /// <summary>
        /// Builds the slot id from its index, so Slot(0) looks up "slot.0" among the DataSlotsFarm
        /// items.
        /// </summary>
        private static DataSlotFarm Slot(int i) => ReferenceType.Slots.GetDatas<DataSlotsFarm>().GetItem<DataSlotFarm>("slot." + i);

        // The garden with slot.0 planted (F2's commands).
        private static Player Planted()
        {
            // Opening the empty bed brings up the plant picker. Tapping its first ItemPickPlant
            // clone plants that crop with one seed. The first bed costs 0, so gold stays at 100.
            var player = Garden();
            player.Execute("tap Slot_0");
            player.Execute("wait 1");
            player.Execute("tap ItemPickPlant(Clone)/button");
            player.Execute("wait 1");
            return player;
        }

        [Fact]
        public void F2_PlantingAnEmptySlotPaysItsPriceAndPlantsIt()
        {
            var player = Garden();
            Assert.False(Slot(0).IsFilled);
            Assert.Contains("Slot_0/emptyGO/startPriceLabel: text \"0\"", player.Screen()); // the first bed is free: a season starts at 0 gold
            player.Execute("tap Slot_0");
            player.Execute("wait 1");
            Assert.Contains("WindowPickPlant/itemsParent/ItemPickPlant(Clone)/button", player.Screen());
            player.Execute("tap ItemPickPlant(Clone)/button");
            player.Execute("wait 1");
            Assert.True(Slot(0).IsFilled);
            Assert.Equal(1, Slot(0).SeedsCount);
            // Gold is still the starting 100, because the first bed's price is 0.
            Assert.Equal(100, Resource("resources.gold").Value);

            // Brings gold from 100 to 200, the exact price of slot.1. After planting it, gold is
            // 0.
            Resource("resources.gold").Increment(100);
            player.Execute("wait 0.1");
            player.Execute("tap Slot_1");
            player.Execute("wait 1");
            player.Execute("tap ItemPickPlant(Clone)/button");
            player.Execute("wait 1");
            Assert.True(Slot(1).IsFilled);
            Assert.Equal(0, Resource("resources.gold").Value); // slot.1: 200
        }

        [Fact]
        public void F3_TappingAPlantedSlotCollectsItsReadyIncome()
        {
            var player = Planted();
            var slot = Slot(0);
            // Moves the last collection back by one full income interval plus one second, so one
            // interval's income is ready without real waiting. The following wait lets the game
            // compute IncomeReady from the moved timestamp.
            slot.LastCollectedTS -= slot.IncomeInterval + 1;
            player.Execute("wait 1");
            var ready = slot.IncomeReady;
            Assert.True(ready > 0);
            // All three gold counters are read before the tap. A collection must add the same
            // ready amount to each of them: the spendable gold, the season's gold and the all-time
            // total.
            var gold = Resource("resources.gold").Value;
            var season = Resource("resources.gold.season").Value;
            var total = Resource("resources.gold.total").Value;
            player.Execute("tap Slot_0");
            player.Execute("wait 1");
            Assert.Equal(gold + ready, Resource("resources.gold").Value);
            Assert.Equal(season + ready, Resource("resources.gold.season").Value);
            Assert.Equal(total + ready, Resource("resources.gold.total").Value);
            // Collecting empties the slot's ready income until the next interval passes.
            Assert.Equal(0, slot.IncomeReady);
        }
    

        [Fact]
        public void F4_PlantModeAddsPlantsForGoldAndTheThresholdDoublesTheProfit()
        {
            var player = Planted();
            player.Execute("wait 5"); // the tutorial shows the mode button
            var slot = Slot(0);
            // With a single seed planted, this is the whole IncomeValue. It serves as the
            // per-plant base for the doubling check at the end.
            var perPlant = slot.IncomeValue / slot.SeedsCount;
            player.Execute("tap modeButton");
            player.Execute("wait 1");
            Assert.Equal(Page.Plant, StaticType.UI.Instance<IUI>().CurrentPage);
            // In Page.Plant, tapping a planted bed adds one plant instead of collecting. The
            // checks below show it goes from 1 to 2 plants and gold from 100 to 95, so that plant
            // cost 5.
            player.Execute("tap Slot_0");
            player.Execute("wait 1");
            Assert.Equal(2, slot.SeedsCount);
            Assert.Equal(95, Resource("resources.gold").Value);
            player.Execute("tap pcmModeButton"); // 10x: up to the next ten
            player.Execute("wait 1");
            player.Execute("tap Slot_0");
            player.Execute("wait 1");
            // From 2 plants, the 10x mode fills up to 10 in one tap. That costs more than 5 gold,
            // so gold ends below 95.
            Assert.Equal(10, slot.SeedsCount);
            Assert.True(Resource("resources.gold").Value < 95);
            Assert.Equal(2 * perPlant, slot.IncomeValue / slot.SeedsCount); // 10 plants: profit x2
        }
    

        /// <summary>
        /// Looks up a permanent bonus by id. Its Grade is the number of times the upgrade has been
        /// bought.
        /// </summary>
        private static DataBonusFarm Bonus(string id) => ReferenceType.PermatentBonuses.GetData<DataBonusFarm>(id);

        [Fact]
        public void F5_ShopBuysAnUpgradeForGold()
        {
            var player = Planted();
            player.Execute("tap btnShop");
            player.Execute("wait 1");
            // The cheapest upgrade costs 50. Buying it leaves 100 - 50 = 50 gold, which is checked
            // at the end.
            Assert.Contains("WindowShopFarm/items4/Item_0/price: text \"50\"", player.Screen());
            Assert.DoesNotContain("WindowShopFarm/tabs", player.Screen()); // the tabs show from the tutorial's step 9
            player.Execute("tap Item_0/button"); // the cheapest: slot.0's delivery, grade 1 (+5 plants)
            player.Execute("wait 1");
            Assert.Equal(1, Bonus("pBonus.slot.delivery.0").Grade);
            // The one seed planted by Planted plus the delivery's 5 plants gives 6.
            Assert.Equal(6, Slot(0).SeedsCount);
            Assert.Equal(50, Resource("resources.gold").Value);
        }

        [Fact]
        public void F5_ShopTabsShowOnePageAtATimeAndTheSeedsTabBuysForSeeds()
        {
            // Starting past tutorial step 11 shows the shop tabs, and the large gold grant makes
            // every purchase here affordable.
            var player = GardenAfterTutorial();
            player.Execute("tap Slot_0");
            player.Execute("wait 1");
            player.Execute("tap ItemPickPlant(Clone)/button");
            player.Execute("wait 1");
            var income = Slot(0).IncomeValue;
            // Gives exactly the fertilizer's price of 10 seeds, so the purchase leaves 0 seeds.
            Resource("resources.seeds").Increment(10);
            player.Execute("tap btnShop");
            player.Execute("wait 1");
            player.Execute("tap tab3"); // seeds
            player.Execute("wait 1");
            var screen = player.Screen();
            Assert.Contains("WindowShopFarm/tabs/tab3: toggle on", screen);
            Assert.Contains("WindowShopFarm/tabs/tab4: toggle off", screen);
            // Only the selected tab's item list is rendered: while tab3 is on, items4 is absent,
            // and after switching to tab2, items3 is gone.
            Assert.DoesNotContain("WindowShopFarm/items4", screen);
            Assert.Contains("WindowShopFarm/items3/Item_1/text: text \"Wheat: profit 2X\"", screen);
            player.Execute("tap items3/Item_1/button"); // slot.0's seeds fertilizer, 10 seeds
            player.Execute("wait 1");
            Assert.Equal(1, Bonus("pBonus.slot.profits.seeds.0").Grade);
            Assert.Equal(0, Resource("resources.seeds").Value);
            // Grade 1 of the seeds fertilizer doubles the slot's income relative to the value read
            // before the purchase.
            Assert.Equal(2 * income, Slot(0).IncomeValue);
            player.Execute("tap tab2"); // home
            player.Execute("wait 1");
            screen = player.Screen();
            Assert.Contains("WindowShopFarm/tabs/tab2: toggle on", screen);
            Assert.Contains("WindowShopFarm/tabs/tab3: toggle off", screen);
            Assert.DoesNotContain("WindowShopFarm/items3", screen);
            Assert.Contains("WindowShopFarm/items2/Item_0/button", screen);
        }
    

        [Fact]
        public void F6_GemItemIsBoughtThroughPurchaseConfirmForGems()
        {
            var player = Planted();
            Resource("resources.experience").Increment(100); // rank 2: the gems button shows
            player.Execute("wait 1");
            player.Execute("tap gemsButton");
            player.Execute("wait 1");
            var screen = player.Screen();
            Assert.Contains("WindowShopFarm/items0/Item_0/button", screen);
            // Gems are read before the tap so that two things can be checked: the confirm window
            // alone spends nothing, and only btnAction charges the 20 gems.
            var gems = Resource("resources.gems").Value;
            player.Execute("tap WindowShopFarm/items0/Item_0/button"); // timeWarps.2hours, 20 gems
            player.Execute("wait 1");
            Assert.Contains("WindowPurchaseConfirm/btnAction", player.Screen());
            Assert.Equal(gems, Resource("resources.gems").Value);
            player.Execute("tap WindowPurchaseConfirm/btnAction");
            player.Execute("wait 1");
            Assert.Equal(gems - 20, Resource("resources.gems").Value);
            // The bought item goes into the time warp store with a count of 1 rather than being
            // used at once.
            Assert.Equal(1, ReferenceType.TimeWarps.GetData<DataTimeWarp>("timeWarps.2hours").Count);
        }
    

        [Fact]
        public void F7_GemPackForMoneyIsUnpaidAndGrantsNothing()
        {
            // Step 11 makes the shop tabs reachable, including the money tab.
            var player = GardenAfterTutorial();
            player.Execute("tap btnShop");
            player.Execute("wait 1");
            player.Execute("tap tab1"); // the money tab
            player.Execute("wait 1");
            // The money item shows a price in dollars rather than gold or gems.
            Assert.Contains("WindowShopFarm/items1/Item_0/price: text \"$0.99\"", player.Screen());
            var gems = Resource("resources.gems").Value;
            player.Execute("tap WindowShopFarm/items1/Item_0/button");
            player.Execute("wait 1");
            // The gem count is unchanged after the tap.
            Assert.Equal(gems, Resource("resources.gems").Value);
        }
    

        /// <summary>
        /// Builds a fingerprint of every plant's id, level and unlock state, joined with ';'.
        /// Comparing two fingerprints shows whether any plant gained a part or level between them.
        /// </summary>
        private static string PlantsState()
        {
            var result = "";
            foreach (DataPlant plant in ReferenceType.Plants.GetDatas<DataPlants>().Items)
                result += $"{plant.ReferenceId}:{plant.Level}:{plant.UnlockState};";
            return result;
        }

        [Fact]
        public void F8_LootBoxOpensAPlantPartAndTheInfoPageShowsTheWeights()
        {
            var player = Garden();
            player.Execute("tap btnCrops");
            player.Execute("wait 1");
            var screen = player.Screen();
            Assert.DoesNotContain("Coming soon!", screen); // unlocked plants show no lock
            Assert.DoesNotContain("unlockGOButton", screen); // no part found yet
            player.Execute("tap unlockGOButton");
            var plants = PlantsState();
            // The gold box costs 50 and opens at once, so gold goes from 100 to 50 and the
            // fingerprint changes.
            player.Execute("tap ItemShop(Clone)/button"); // the gold box (50 gold), opened at once
            player.Execute("wait 2");
            Assert.Equal(50, Resource("resources.gold").Value);
            Assert.NotEqual(plants, PlantsState()); // a plant got a part
            screen = player.Screen();
            Assert.Contains("WindowCrops/unlockGO/textUnlock", screen);
            Assert.Contains("boxesPanel/ItemShop(Clone)/price: text \"150\"", screen); // the next box costs 3 times more
            // A disabled button cannot be tapped through. The tap below must leave the plants'
            // fingerprint unchanged.
            Assert.Contains("boxesPanel/ItemShop(Clone)/button: button (disabled)", screen); // and 50 gold is short
            Assert.DoesNotContain("btnCheat", screen);
            plants = PlantsState();
            player.Execute("tap ItemShop(Clone)/button");
            player.Execute("wait 2");
            Assert.Equal(plants, PlantsState());
            var gems = Resource("resources.gems").Value;
            // The "#2" suffix picks the second matching element on screen. Here that is the second
            // box button, paid with gems.
            player.Execute("tap ItemShop(Clone)/button#2"); // the common box, 20 gems: the player owns it
            player.Execute("wait 2");
            Assert.Equal(gems - 20, Resource("resources.gems").Value);
            // A bought box that has not been opened yet shows "Free", and the next tap on it opens
            // it without spending.
            Assert.Contains("boxesPanel/ItemShop(Clone)/price: text \"Free\"", player.Screen());
            player.Execute("tap ItemShop(Clone)/button"); // open it
            player.Execute("wait 2");
            Assert.NotEqual(plants, PlantsState());
            player.Execute("tap unlockGOButton");
            player.Execute("wait 1");
            player.Execute("tap btnInfo");
            player.Execute("wait 1");
            screen = player.Screen();
            // The info page shows the drop weights for each box kind as percentages, one value per
            // row.
            Assert.Contains("WindowLootBoxesInfo/commonValue0: text \"60%\"", screen);
            Assert.Contains("WindowLootBoxesInfo/goldenValue3: text \"10%\"", screen);
        }
        /// <summary>
        /// Returns the farm's single data object, which holds the tutorial state and farm-wide
        /// flags such as the chain reward.
        /// </summary>
        private static DataFarm Farm() => ReferenceType.Farm.GetDatas<DataFarm>();

        // The garden restarted past a tutorial step (11: the market button shows; 13: quests run), with gold enough to plant
        // any slot; the rate-us prompt (on the sixth planted slot) already answered.
        private static Player GardenAfterTutorial(long step = 11)
        {
            // Runs a first start with the privacy policy agreed. It sets up the save, lets it be
            // written, then returns a restarted Player, so the returned game loads the prepared
            // save. The first Player is dropped.
            var garden = Garden();
            var tutorial = Farm().Tutorial;
            // Step and StepToSave get the same value before Send, so the step the test chose is
            // the one the restart resumes at.
            tutorial.Step = tutorial.StepToSave = step;
            tutorial.Send();
            // Marking rate-us as answered keeps its prompt from interrupting tests that plant six
            // beds.
            ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Set(true);
            Resource("resources.gold").Increment(1e9);
            garden.Execute("wait 0.1"); // saved
            // The restart is needed because tutorial-gated buttons are checked at load. Tests then
            // see the buttons of the chosen step.
            return Start();
        }

        [Fact]
        public void F9_NewSeasonHarvestsEverySlotAndTradesTheSeasonGoldForSeeds()
        {
            var player = GardenAfterTutorial();
            // Six beds are planted. The sixth would raise the rate-us prompt, but
            // GardenAfterTutorial has already answered it.
            for (var i = 0; i < 6; i++)
            {
                player.Execute($"tap Slot_{i}");
                player.Execute("wait 1");
                player.Execute("tap ItemPickPlant(Clone)/button");
                player.Execute("wait 1");
            }
            player.Execute("tap btnShop");
            player.Execute("wait 1");
            player.Execute("tap WindowShopFarm/items4/Item_0/button"); // slot.0's delivery: +5 plants
            player.Execute("wait 1");
            player.Execute("tap WindowShopFarm/btnClose");
            player.Execute("wait 1");
            // Sets the season's gold that the market trades for seeds. The next-season page below
            // turns it into +8 seeds.
            Resource("resources.gold.season").Increment(5e6); // a season's earnings
            player.Execute("tap btnMarket");
            player.Execute("wait 1");
            player.Execute("tap WindowMarket/btnMarket"); // the 600 s timer runs: an ad
            player.Execute("wait 3");
            Assert.Equal(Page.Harvest, StaticType.UI.Instance<IUI>().CurrentPage);
            // During the harvest each bed is tapped twice, with a short wait after each tap, so
            // the cart can fill before it leaves.
            for (var i = 0; i < 6; i++)
                for (var k = 0; k < 2; k++)
                {
                    player.Execute($"tap Slot_{i}");
                    player.Execute("wait 0.3");
                }
            player.Execute("wait 3"); // the cart leaves: the next-season page
            Assert.Equal(Page.NextSeason, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains("WindowNextSeason/value4: text \"+8\"", player.Screen());
            player.Execute("tap WindowNextSeason/btnMarket");
            player.Execute("wait 1");
            // Trading the season ends it: 8 seeds are gained, spendable and season gold both drop
            // to 0, and all nine beds are emptied, not just the six that were planted.
            Assert.Equal(8, Resource("resources.seeds").Value);
            Assert.Equal(0, Resource("resources.gold").Value);
            Assert.Equal(0, Resource("resources.gold.season").Value);
            for (var i = 0; i < 9; i++)
                Assert.False(Slot(i).IsFilled);
            Assert.Equal(Page.NextSeasonBonus, StaticType.UI.Instance<IUI>().CurrentPage);
            player.Execute("wait 3");
            // The new-season bonus is the seed bonus: 8 seeds at 2% each gives 16%.
            Assert.Contains("WindowNewSeasonBonus/val: text \"16%\"", player.Screen());
            player.Execute("tap WindowNewSeasonBonus/btnClose");
            player.Execute("wait 1");
            Assert.DoesNotMatch(@"Slot_\d/(.*/)?(countLabel|priceLabel|plantIcon)", player.Screen()); // the emptied beds show no plant
            player.Execute("tap Slot_0"); // the new season starts: the first bed is free
            player.Execute("wait 1");
            player.Execute("tap ItemPickPlant(Clone)/button");
            player.Execute("wait 1");
            Assert.True(Slot(0).IsFilled);
            // The shown income of 2.32 is a base of 2 raised by the 16% seed bonus: 2 × 1.16.
            Assert.Contains("slot.0: plants.0.0 x1, income 2.32 ", player.Screen()); // 8 seeds: +16%, 2% a seed as the pages say
            player.Execute("tap btnShop");
            player.Execute("wait 1");
            // The delivery bought earlier has been reset by the new season, so the shop offers
            // grade 1 again.
            Assert.Contains("WindowShopFarm/items4/Item_0/text: text \"Wheat: +5 plants\"", player.Screen()); // deliveries start over
        }

        [Fact]
        public void X2_RateUsAsksOnTheSixthBedThenTakesTheStarsAndOk()
        {
            var player = GardenAfterTutorial();
            // Rate-us is set back to unanswered so that both the settings button and the sixth-bed
            // prompt appear.
            ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Set(false);
            player.Execute("tap WindowTopRight/btnSettings");
            player.Execute("wait 1");
            // Choosing "later" returns to the garden without marking rate-us as answered, so the
            // prompt can still come back.
            player.Execute("tap WindowSettingsFarm/btnRate"); // asked from the settings: later
            player.Execute("wait 1");
            Assert.Equal(Page.RateUs, StaticType.UI.Instance<IUI>().CurrentPage);
            player.Execute("tap btnLater");
            player.Execute("wait 1");
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.False(ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Value);
            // Planting the sixth bed raises the prompt by itself, without going through settings.
            for (var i = 0; i < 6; i++)
            {
                player.Execute($"tap Slot_{i}");
                player.Execute("wait 1");
                player.Execute("tap ItemPickPlant(Clone)/button");
                player.Execute("wait 1");
            }
            Assert.Equal(Page.RateUs, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.DoesNotContain("WindowRateUs/star1/on", player.Screen());
            // Tapping a star lights every star up to it. Star 4 turns on stars 1 to 4 but not 5,
            // and tapping star 2 afterwards turns star 3 off again.
            player.Execute("tap star4");
            player.Execute("wait 1");
            var screen = player.Screen();
            Assert.Contains("WindowRateUs/star4/on: sprite star", screen);
            Assert.DoesNotContain("WindowRateUs/star5/on", screen);
            player.Execute("tap star2"); // fewer
            player.Execute("wait 1");
            Assert.DoesNotContain("WindowRateUs/star3/on", player.Screen());
            // Ok records the rating as answered and returns to the garden. After that the settings
            // page no longer offers the rate button.
            player.Execute("tap btnOk");
            player.Execute("wait 2");
            Assert.True(ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Value);
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains("WindowGarden/slotsParent/Slot_0", player.Screen());
            player.Execute("tap WindowTopRight/btnSettings");
            player.Execute("wait 1");
            Assert.DoesNotContain("WindowSettingsFarm/btnRate", player.Screen()); // rated: no more asking
        }
        [Fact]
        public void F10_RainMultipliesEarningsAndSunDoublesReadyIncome()
        {
            var player = Planted();
            var slot = Slot(0);
            // The base income is read before the rain, so the doubling and the return to base can
            // both be checked against it.
            var income = slot.IncomeValue;
            player.Execute("tap btnCloud");
            player.Execute("wait 1");
            player.Execute("tap WindowBonusCloud/btnAction");
            player.Execute("wait 3"); // the ad
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Equal(2 * income, slot.IncomeValue); // rain: Earning 1, x2
            Assert.Equal(1, Resource("resources.rainActivated").Value);
            Assert.Contains($"slot.0: plants.0.0 x1, income {2 * income}", player.Screen());
            // Moving the rain's end back by 301 seconds puts it just past its 300 seconds. The
            // wait lets the game end it, which restores the base income and stops the rain's audio
            // and timer icon.
            ReferenceType.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.rain").EndTS -= 301; // the rain's 5 minutes are over
            player.Execute("wait 2");
            Assert.Contains($"slot.0: plants.0.0 x1, income {income} ", player.Screen());
            Assert.DoesNotContain("audio: rain", player.Screen());
            Assert.DoesNotContain("WindowCloud/cloudTimeIcon", player.Screen());

            // Same trick as in F3: one interval's income is made ready so the sun has something to
            // double.
            slot.LastCollectedTS -= slot.IncomeInterval + 1;
            player.Execute("wait 1");
            var ready = slot.IncomeReady;
            Assert.True(ready > 0);
            player.Execute("tap btnSun");
            player.Execute("wait 1");
            player.Execute("tap WindowBonusSun/btnAction");
            player.Execute("wait 3"); // the ad
            Assert.Equal(Page.Sun, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains($"Slot_0/incomeLabel: text \"{2 * ready}\"", player.Screen()); // the sun doubles the ready income
            var gold = Resource("resources.gold").Value;
            player.Execute("tap Slot_0"); // collected in the sun
            player.Execute("wait 1");
            var earned = Resource("resources.gold").Value - gold;
            Assert.Equal(2 * ready, earned);
            // The sun's run must not have logged errors about coroutines or resource ids in the
            // player loop's error list.
            Assert.DoesNotContain(PlayerLoop.Errors, e => e.Contains("Coroutine") || e.Contains("Resource ID"));
            player.Execute("wait 0.1"); // saved
            // The restart happens while the sun is still running. It must keep doubling the ready
            // income after loading and still end on its result page.
            player = Start(); // a restart in the sun: it still doubles, and still ends with its result
            slot = Slot(0);
            slot.LastCollectedTS -= slot.IncomeInterval + 1;
            player.Execute("wait 1");
            Assert.Contains($"Slot_0/incomeLabel: text \"{2 * ready}\"", player.Screen());
            // Moving the sun's end back by 61 seconds puts it past its minute. The result page
            // then shows the total earned during the sun, the same value collected before the
            // restart.
            ReferenceType.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.sun").EndTS -= 61; // the sun's minute is over
            player.Execute("wait 3");
            Assert.Equal(Page.SunResult, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains($"WindowSunResult/val: text \"{earned}\"", player.Screen());
        }
        [Fact]
        public void F11_DailyBonusClaimsTodaysReward()
        {
            var player = Garden();
            player.Execute("tap btnDaily");
            player.Execute("wait 1");
            Assert.Equal(Page.DailyBonus, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains("WindowDaily/textButton: text \"Claim\"", player.Screen());
            var gems = Resource("resources.gems").Value;
            player.Execute("tap WindowDaily/btnClaim");
            player.Execute("wait 1");
            // A claim on the first day adds 5 gems.
            Assert.Equal(gems + 5, Resource("resources.gems").Value); // day 1: 5 gems
            // The daily counter moves from 0 to 1. The button then turns into a disabled "Come
            // back tomorrow".
            Assert.Equal(1, ReferenceType.RewardsCounter.GetData<DataRewardCounter>("rewards.counter.daily").Counter);
            Assert.Contains("WindowDaily/textButton: text \"Come back tomorrow\"", player.Screen());
            Assert.Contains("WindowDaily/btnClaim: button (disabled)", player.Screen());
        }
        [Fact]
        public void F12_AdsChainStepsForAdsThenPaysItsRewards()
        {
            Garden();
            // The chain's four choices are drawn on the first start and saved. This restart reads
            // them back, so the icons are checked against the saved rewards.
            var player = Start(); // restarted: the chain's four choices come from the save
            player.Execute("tap WindowTopRight/btnChain");
            player.Execute("wait 1");
            Assert.Equal(Page.Chain, StaticType.UI.Instance<IUI>().CurrentPage);
            var chain = ReferenceType.RewardsCounter.GetData<DataRewardCounter>("rewards.counter.chain");
            // Each choice's icon name is built from the matching reward's ResourceId, taken from
            // Rewards.Items[6 + i]. For example, "plants.0.0" becomes "plant_0.0" and then
            // "plant_0_0". The trailing "\n" makes the match end at the sprite name, so that one
            // id cannot match as a prefix of another.
            for (var i = 0; i < 4; i++) // each shows its own plant
                Assert.Contains($"WindowChain/choose{i}/icon: sprite {((ReferenceRewardUniversal)chain.Reference.Rewards.Items[6 + i]).ResourceId.Replace("plants.", "plant_").Replace('.', '_')}\n", player.Screen());
            player.Execute("tap WindowChain/buttonAction");
            player.Execute("wait 3"); // the ad
            player.Execute("tap WindowChain/buttonAction");
            player.Execute("wait 3"); // the ad
            // Two watched ads move the counter to 2. The rewards cannot be collected until the
            // chain's time has passed.
            Assert.Equal(2, chain.Counter);
            Assert.False(Farm().ChainAdsRewardReady);
            // Moves the chain's timer back by 2 × 10800 + 1 = 21601 seconds. The following wait
            // turns ChainAdsRewardReady on and the button text to "Collect".
            Resource("resources.time.chainAds").Increment(-2 * 10800 - 1); // the chain's time has run
            player.Execute("wait 1");
            Assert.True(Farm().ChainAdsRewardReady);
            Assert.Contains("WindowChain/textButton: text \"Collect\"", player.Screen());
            var gems = Resource("resources.gems").Value;
            player.Execute("tap WindowChain/buttonAction"); // the rewards of the two steps: 5 gems and a box
            player.Execute("wait 1");
            Assert.Equal(gems + 5, Resource("resources.gems").Value);
            // Collecting resets the counter to 0, so the chain starts again from its first step.
            Assert.Equal(0, chain.Counter);
            Assert.Contains("ItemPopup(Clone)/text: text \"+5 gems\"", player.Screen());
            player.Execute("tap WindowChain/btnClose");
            player.Execute("wait 1");
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
        }
        /// <summary>
        /// Returns the quest text lines in screen order. Tests compare them by index, so an item's
        /// position is taken to match its quest slot.
        /// </summary>
        private static string[] QuestTexts(Player player) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(
            player.Screen().Split('\n'), line => line.Contains("ItemQuest(Clone)/text: ")));

        [Fact]
        public void F13_QuestsFillTheirSlotsAndCollectOrChange()
        {
            var garden = Garden();
            // Raising every quest's resource by 1 in the first run puts each quest's count in
            // progress. The restart below then draws quests whose goals lie above the current
            // values.
            foreach (DataQuestFarm quest in ReferenceType.Quests.GetDatas<DataQuestsFarm>().Items)
                quest.Reference.DataResource.Increment(1); // each quest's count is under way: its goal lies above it
            garden.Execute("wait 0.1"); // saved
            // Step 13 is past the tutorial step that starts quests, so the restarted game fills
            // the three active slots.
            var player = GardenAfterTutorial(13); // quests run after the tutorial's step 12
            player.Execute("wait 2");
            var quests = ReferenceType.Quests.GetDatas<DataQuestsFarm>();
            foreach (var id in quests.ActiveItems)
                Assert.False(string.IsNullOrEmpty(id)); // the three slots filled
            player.Execute("tap WindowTopRight/btnQuests");
            player.Execute("wait 1");
            player.Execute("tap WindowQuests/btnClose");
            player.Execute("wait 1");
            // Opening the quest window a second time must not duplicate or shuffle the items. The
            // check that follows expects three distinct texts.
            player.Execute("tap WindowTopRight/btnQuests"); // a second time: each item still shows its own quest
            player.Execute("wait 1");
            Assert.Equal(Page.Quests, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.DoesNotContain("/time: ", player.Screen()); // a timer only while a slot waits for its next quest
            var texts = QuestTexts(player);
            Assert.Equal(3, texts.Length);
            Assert.Equal(3, new System.Collections.Generic.HashSet<string>(texts).Count);

            var second = quests.ActiveItems[1];
            // Changing a quest marks it Collected and empties its slot. The slot shows "A new
            // quest is coming" with a clock, while the other two keep their texts and rewards.
            player.Execute("tap ItemQuest(Clone)/btnChange#2"); // change the second
            player.Execute("wait 1");
            Assert.Equal(QuestState.Collected, quests.GetItem<DataQuestFarm>(second).State);
            var changed = QuestTexts(player);
            Assert.Equal(texts[0], changed[0]);
            Assert.EndsWith("text: text \"A new quest is coming\"", changed[1]);
            Assert.Equal(texts[2], changed[2]);
            var screen = player.Screen();
            // Exactly one clock shows, and only two rows show val1 reward values, because the
            // changed slot shows none.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "ItemQuest\\(Clone\\)/clock/time: ")); // the changed one waits
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(screen, "/val1: ").Count); // and shows no rewards

            var first = quests.GetItem<DataQuestFarm>(quests.ActiveItems[0]);
            var resource = first.Reference.DataResource;
            // Increments by the exact distance to the goal, so the value equals TargetAmount and
            // the quest turns Completed on the next wait.
            resource.Increment(first.TargetAmount - resource.Value); // its goal reached
            player.Execute("wait 2");
            Assert.Equal(QuestState.Completed, first.State);
            // The expected rewards come from the quest's first grade: item 0 holds the gems and
            // item 1 the experience.
            var rewards = ((ReferenceQuestGrade)first.Reference.Grades.Items[0]).Rewards;
            var gems = Resource("resources.gems").Value + ((ReferenceRewardUniversal)rewards.Items[0]).Amount;
            var experience = Resource("resources.experience").Value + ((ReferenceRewardUniversal)rewards.Items[1]).Amount;
            player.Execute("tap ItemQuest(Clone)/buttonAction"); // collect the first
            player.Execute("wait 1");
            Assert.Equal(QuestState.Collected, first.State);
            Assert.Equal(experience, Resource("resources.experience").Value);
            // Experience must match exactly. Gems only need to reach at least the expected value,
            // because the experience can trigger a rank up that pays its own gems.
            Assert.True(Resource("resources.gems").Value >= gems); // (a rank up may add its own gems)

            // Moving the second slot's timer back by 1201 seconds lets it draw a new quest. That
            // quest must be a different one in the Started state.
            Resource("resources.time.quest2").Increment(-1201); // the second slot's time has run
            player.Execute("wait 2");
            Assert.NotEqual(second, quests.ActiveItems[1]); // a new quest in its slot
            Assert.Equal(QuestState.Started, quests.GetItem<DataQuestFarm>(quests.ActiveItems[1]).State);
            var goldSpend = quests.GetItem<DataQuestFarm>("quests.goldSpend");
            // Repeats for at most 60 rounds until quests.goldSpend is active and Started. Each
            // round changes the first shown quest and runs all three slot timers out, so new
            // quests are drawn.
            for (var i = 0; i < 60 && !(quests.ActiveItems.Contains(goldSpend.ReferenceId) && goldSpend.State == QuestState.Started); i++)
            { // until the gold purchases quest stands in a slot, whichever (a slot never draws one that stands in another)
                player.Execute("tap ItemQuest(Clone)/btnChange");
                // The timers for slots 1 to 3 are all moved back, because the changed quest may
                // sit in any slot.
                foreach (var slot in new[] { 1, 2, 3 })
                    Resource("resources.time.quest" + slot).Increment(-1201); // the changed or collected slot's next comes
                player.Execute("wait 2");
            }
            // The gold purchases quest shows its running count after the text, whatever number it
            // has reached.
            Assert.Matches("ItemQuest\\(Clone\\)/text: text \"Make purchases with gold: \\d+\"", player.Screen()); // quests.goldSpend counts purchases
        }
    

        [Fact]
        public void F14_SiloIsReceivedFillsWhileAwayIsCollectedAndUpgraded()
        {
            var player = Planted();
            // Experience is added one rank at a time with a wait after each step: 100, then 500,
            // then 1400 in total. Each rank up is handled before the next, which ends at rank 4.
            foreach (var exp in new[] { 100, 400, 900 }) // rank 4, a rank at a time: the silo is offered
            {
                Resource("resources.experience").Increment(exp);
                player.Execute("wait 1");
            }
            Assert.Equal(4, StaticType.RankSystem.Instance<IRankSystem>().Current.Level);
            // The wait gives the game time to show the silo offer at rank 4.
            player.Execute("wait 7");
            Assert.Equal(Page.SiloReceived, StaticType.UI.Instance<IUI>().CurrentPage);
            player.Execute("tap WindowSiloReceive/btnAction");
            player.Execute("wait 1");
            // After the silo is accepted and the game restarted, it holds no income yet, so
            // tapping it opens the silo's own page instead of the collect page.
            player = Start(); // after a restart the silo holds nothing yet: its tap opens the silo's page
            player.Execute("tap btnSilo");
            player.Execute("wait 1");
            Assert.Equal(Page.Silo, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains("WindowSilo/delta: text \"+1 hour \"", player.Screen()); // an upgrade adds an hour
            player.Execute("tap WindowSilo/btnClose");
            player.Execute("wait 1");
            var silos = ReferenceType.Silos.GetDatas<DataSilos>();
            Assert.True(silos.SiloReceived);
            // Only automated beds earn while away. Without this the silo's IdleProfit would stay
            // 0.
            Slot(0).SetAutomation(true); // slot.0 earns while away
            silos.LastActiveTS -= 3600; // an hour away
            player.Execute("wait 2");
            // One hour moved back on LastActiveTS produces a positive IdleProfit. Collecting it
            // must add exactly that amount to gold and reset the profit to 0.
            var profit = silos.IdleProfit;
            Assert.True(profit > 0);
            var gold = Resource("resources.gold").Value;
            player.Execute("tap btnSilo");
            player.Execute("wait 1");
            Assert.Equal(Page.SiloCollect, StaticType.UI.Instance<IUI>().CurrentPage);
            player.Execute("tap WindowSiloCollect/btnCollect");
            player.Execute("wait 1");
            Assert.Equal(gold + profit, Resource("resources.gold").Value);
            Assert.Equal(0, silos.IdleProfit);

            // A second hour away fills the silo again. Doubling for an ad then adds 2 × profit to
            // gold.
            silos.LastActiveTS -= 3600; // away again: double it for an ad
            player.Execute("wait 2");
            profit = silos.IdleProfit;
            Assert.True(profit > 0);
            gold = Resource("resources.gold").Value;
            player.Execute("tap btnSilo");
            player.Execute("wait 1");
            player.Execute("tap WindowSiloCollect/btnDouble");
            player.Execute("wait 3");
            // With the silo empty again, the next tap on btnSilo opens the silo page, where the
            // upgrade is bought.
            Assert.Equal(gold + 2 * profit, Resource("resources.gold").Value);

            player.Execute("tap btnSilo");
            player.Execute("wait 1");
            Assert.Equal(Page.Silo, StaticType.UI.Instance<IUI>().CurrentPage);
            var gems = Resource("resources.gems").Value;
            // The upgrade costs 50 gems and raises the level from 0 to 1.
            player.Execute("tap WindowSilo/btnUpgrade"); // silo.1: 50 gems
            player.Execute("wait 1");
            Assert.Equal(1, silos.CurrentLevel);
            Assert.Equal(gems - 50, Resource("resources.gems").Value);
            // After the upgrade the description shows 2 hours, matching the "+1 hour" that the
            // silo page offered before it.
            Assert.Contains("WindowSilo/description: text \"The silo keeps the income of automated beds for 2 hours 0 minutes while you are away\"", player.Screen());
        }
    

        // Time away: the saved timestamps moved back by the given seconds (the game is restarted after it).
        private static void Away(double seconds)
        {
            // Works on the save file written by the last run, so it must be called after a wait
            // that saved and before the Start that reloads.
            var path = Path.Combine(Application.persistentDataPath, "profile.json");
            // Values below 1, such as an unset 0, are left as they are. Any other value has the
            // seconds subtracted: with 7200 seconds, 50000 becomes 42800. Both parsing and writing
            // use the invariant culture, so the decimal point stays '.' on any system locale.
            var text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(path),
                "\"(nonIdleTimeStamp|lastCollectedTS|lastActiveTS)\": ([0-9.]+)",
                m => double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) < 1 ? m.Value
                    : $"\"{m.Groups[1].Value}\": {(double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) - seconds).ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            // The whole file is rewritten with only the three timestamp kinds moved.
            File.WriteAllText(path, text);
        }

        [Fact]
        public void F15_IdleIncomeOnReturnIsDoubledForAnAdAndCollected()
        {
            var player = Planted();
            // Automation on slot.0 is what produces income while away, and the wait that follows
            // saves it before the file is rewritten.
            Slot(0).SetAutomation(true); // slot.0 earns while away
            player.Execute("wait 1");
            Away(7200); // two hours away
            player = Start();
            // The restart after two hours opens on the idle result before the garden.
            Assert.Equal(Page.IdleResult, StaticType.UI.Instance<IUI>().CurrentPage);
            player.Execute("tap WindowIdleResult/btnClose"); // the double declined: the garden
            player.Execute("wait 1");
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            // The decline is repeated with a second absence, so the double-for-an-ad path below
            // starts from a fresh result.
            Away(7200); // away again
            player = Start();
            Assert.Equal(Page.IdleResult, StaticType.UI.Instance<IUI>().CurrentPage);
            var ready = Farm().CurrentTotalReadyIncome;
            Assert.True(ready > 0);
            Assert.Contains("WindowIdleResult/buttonText: text \"Double it\"", player.Screen());
            player.Execute("tap WindowIdleResult/btnAction"); // double for an ad
            player.Execute("wait 3");
            // The upper bound allows one more IncomeValue, because an income interval can pass
            // during the ad's wait.
            Assert.InRange(Farm().CurrentTotalReadyIncome, 2 * ready, 2 * ready + Slot(0).IncomeValue); // (an interval may pass)
            Assert.Contains("WindowIdleResult/buttonText: text \"Collect\"", player.Screen());
            player.Execute("tap WindowIdleResult/btnAction"); // collect: back to the garden
            player.Execute("wait 1");
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            var gold = Resource("resources.gold").Value;
            player.Execute("tap Slot_0"); // the idle income goes to gold
            player.Execute("wait 1");
            // Gold rises by at least the doubled idle income, with room for two more intervals
            // earned during the waits.
            Assert.InRange(Resource("resources.gold").Value, gold + 2 * ready, gold + 2 * ready + 2 * Slot(0).IncomeValue);
        }
    

        [Fact]
        public void F16_StatsSeedsInfoAndTheLevelUpPopup()
        {
            var player = GardenAfterTutorial();
            // Three seeds at 2% each give the 6% shown on the seeds info page.
            Resource("resources.seeds").Increment(3);
            // Sixty simulated seconds make the stats page show 1 minute played.
            player.Execute("wait 60");
            player.Execute("tap statButton");
            player.Execute("wait 1");
            Assert.Equal(Page.Stat, StaticType.UI.Instance<IUI>().CurrentPage);
            var screen = player.Screen();
            Assert.Contains("WindowStat/label0: text \"Level\"", screen);
            Assert.Contains("WindowStat/label5: text \"Minutes played\"", screen);
            Assert.Contains("WindowStat/value5: text \"1\"", screen); // a second a second
            Assert.Contains("WindowStat/value0: text \"1\"", screen);
            Assert.Contains("WindowStat/value6: text \"9\"", screen); // opened plants
            player.Execute("tap WindowStat/btnClose");
            player.Execute("wait 1");
            player.Execute("tap seedsButton");
            player.Execute("wait 1");
            Assert.Equal(Page.SeedsInfo, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains("WindowSeedsInfo/value2: text \"6%\"", player.Screen()); // 2% a seed
            player.Execute("tap WindowSeedsInfo/btnClose");
            player.Execute("wait 1");
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.DoesNotContain("WindowPopups/valueLevelUp: text \"+10\"", player.Screen());
            // The first rank needs 100 experience. The level-up popup shows rank 2's 10 gems, and
            // the level counter reads 2.
            Resource("resources.experience").Increment(100); // a rank up: rank 2
            player.Execute("wait 1");
            Assert.Contains("WindowPopups/valueLevelUp: text \"+10\"", player.Screen()); // rank 2's 10 gems
            Assert.Contains("WindowResources/levelValue: text \"2\"", player.Screen());
        }
    

        [Fact]
        public void F17_SettingsToggleSoundAndMusicAndPickANewLanguage()
        {
            var player = Garden();
            player.Execute("tap WindowTopRight/btnSettings");
            player.Execute("wait 1");
            Assert.Equal(Page.Settings, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Contains("WindowSettingsFarm/toggleSound: toggle on", player.Screen());
            // Both toggles are tapped before a single wait. The two bools are then checked
            // together, and each must be off.
            player.Execute("tap toggleSound");
            player.Execute("tap toggleMusic");
            player.Execute("wait 1");
            Assert.False(ReferenceType.Bools.GetData<DataBool>("bools.settings.sound").Value);
            Assert.False(ReferenceType.Bools.GetData<DataBool>("bools.settings.music").Value);
            Assert.Contains("WindowSettingsFarm/toggleMusic: toggle off", player.Screen());

            player.Execute("tap WindowSettingsFarm/btnLanguage");
            player.Execute("wait 1");
            Assert.Contains("WindowLanguage/list/buttonLanguage(Clone)/text: text \"Spanish (Latin America)\"", player.Screen());
            // Tapping the single unnumbered clone picks the language shown first in the list. The
            // page then returns to Settings and the choice is stored in PlayerPrefs under
            // "language".
            player.Execute("tap buttonLanguage(Clone)"); // the new language
            player.Execute("wait 1");
            Assert.Equal(Page.Settings, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Equal("Catalan", PlayerPrefs.GetString("language")); // (the code's stand for LatAm Spanish)
            player.Execute("tap WindowSettingsFarm/btnLanguage");
            player.Execute("wait 1");
            // After the switch the list shows its entries in the new language. English reads
            // "Inglés".
            Assert.Contains("WindowLanguage/list/buttonLanguage/text: text \"Inglés\"", player.Screen()); // translated
            player.Execute("tap WindowLanguage/btnClose");
            player.Execute("wait 1");
            player.Execute("tap WindowSettingsFarm/btnClose");
            player.Execute("wait 3");
            // The tutorial text that appears after closing Settings uses the newly chosen
            // language.
            Assert.Contains("WindowTutorial/text: text \"Toca la parcela vacía y siembra tu primer cultivo\"", player.Screen());
        }
    

        [Fact]
        public void F18_TutorialStepsAdvanceOnTheirMessagesAndUnlockTheModeButton()
        {
            var player = Garden();
            var tutorial = Farm().Tutorial;
            player.Execute("wait 3");
            // A fresh garden starts at tutorial step 0, where the mode button is still hidden.
            Assert.Equal(0, tutorial.Step);
            Assert.Contains("WindowTutorial/text: text \"Tap the empty bed and plant your first crop\"", player.Screen());
            Assert.DoesNotContain("WindowBotLeft/modeButton", player.Screen()); // gated until step 1 is done
            player.Execute("tap Slot_0");
            player.Execute("wait 1");
            // Planting the first bed completes step 0. The wait then lets step 1's gold goal
            // complete as well, which brings the tutorial to 2.
            player.Execute("tap ItemPickPlant(Clone)/button"); // step 0: a slot opened; step 1: 20 gold
            player.Execute("wait 5");
            Assert.Equal(2, tutorial.Step);
            Assert.Contains("WindowBotLeft/modeButton", player.Screen()); // unlocked
            Assert.Contains("WindowTutorial/text: text \"Tap the planting button to add plants\"", player.Screen());
            player.Execute("tap modeButton"); // step 2: Page.Plant
            player.Execute("wait 1");
            Assert.Equal(3, tutorial.Step);
            player.Execute("tap pcmModeButton");
            player.Execute("wait 1");
            // In 10x mode a single tap brings slot.0 to 10 plants, which completes step 3.
            player.Execute("tap Slot_0"); // step 3: 10 plants in slot.0
            player.Execute("wait 1");
            Assert.Equal(4, tutorial.Step);
            // The gold is added before step 4 so that step 5's 200-gold goal is already met by the
            // time it is reached.
            Resource("resources.gold").Increment(200);
            player.Execute("tap modeButton"); // step 4: back to Page.Base; step 5: 200 gold for the next bed
            // Returning to Page.Base completes step 4. The wait then lets step 5 complete on the
            // 200 gold, ending at step 6.
            player.Execute("wait 4");
            Assert.Equal(6, tutorial.Step);
            Assert.Contains("WindowTutorial/text: text \"Plant a crop in the next bed\"", player.Screen());
            player.Execute("tap modeButton");
            player.Execute("wait 1");
            player.Execute("tap Slot_0"); // plants bought: the gold drops below step 5's 200, so the tutorial goes back to it
            player.Execute("tap modeButton");
            player.Execute("wait 3");
            // The tutorial re-checks gold and steps back from 6 to 5 when gold falls short again.
            Assert.Equal(5, tutorial.Step);
            Assert.Contains("WindowTutorial/text: text \"Collect 200 gold for a new bed\"", player.Screen());
        }

        /// <summary>
        /// Plants the first offered crop in the given bed. This is the same sequence of commands as
        /// Planted, but for any slot.
        /// </summary>
        private static void Plant(Player player, int slot)
        {
            player.Execute($"tap Slot_{slot}");
            player.Execute("wait 1");
            player.Execute("tap ItemPickPlant(Clone)/button");
            player.Execute("wait 1");
        }

        // The path of the shop item whose title is that text.
        private static string ShopItem(Player player, string title)
        {
            // Finds the first screen line that ends with the item's title and cuts it at "/title:
            // ". For example, ".../Item_3/title: text \"Automation\"" becomes ".../Item_3". First
            // throws if no line carries that title.
            var line = System.Linq.Enumerable.First(player.Screen().Split('\n'), l => l.EndsWith($"/title: text \"{title}\""));
            return line.Substring(0, line.IndexOf("/title: "));
        }

        [Fact]
        public void F18_TutorialStepsSixToSeventeenAdvanceAndUnlockWhatTheyGate()
        {
            // Starting at step 6 keeps the later gates closed. The seeds button, the market
            // button, the chain and the quests are all checked as still locked.
            var player = GardenAfterTutorial(6);
            var tutorial = Farm().Tutorial;
            var screen = player.Screen();
            Assert.DoesNotContain("WindowResources/seedsButton", screen);
            Assert.DoesNotContain("WindowBotLeft/btnMarket", screen);
            Assert.Contains("WindowBackground/btnChain: button (disabled)", screen);
            Assert.DoesNotContain("WindowTopRight/btnQuests", screen); // no quests before step 12 is done
            Plant(player, 0);
            Plant(player, 1);
            // A second planted bed completes step 6, and the large gold grant completes step 7
            // during the wait. That ends at step 8 with the seeds and plants buttons shown.
            player.Execute("wait 6"); // step 6: a second bed; step 7: 1000 gold
            Assert.Equal(8, tutorial.Step);
            screen = player.Screen();
            Assert.Contains("WindowResources/seedsButton", screen);
            Assert.Contains("WindowResources/plantsButton", screen);
            player.Execute("tap btnShop"); // step 8: the shop
            player.Execute("wait 2");
            Assert.Equal(9, tutorial.Step);
            Assert.DoesNotContain("WindowShopFarm/tabs", player.Screen());
            Assert.Contains("WindowTutorial/text: text \"Buy automation for your first bed\"", player.Screen());
            // The automation item is found by its title, not by its position in the shop.
            player.Execute($"tap {ShopItem(player, "Automation")}/button"); // step 9: slot.0's automation
            player.Execute("wait 1");
            Assert.Equal(10, tutorial.Step);
            Assert.Contains("WindowShopFarm/tabs/tab0", player.Screen());
            player.Execute("tap WindowShopFarm/btnClose");
            player.Execute("wait 3");
            player.Execute("tap btnCloud"); // step 10: the rain's page
            player.Execute("wait 1");
            player.Execute("tap WindowBonusCloud/btnClose");
            // Closing the rain's page completes step 10, and the gold goal completes step 11
            // during the wait. That reveals the market button.
            player.Execute("wait 6"); // step 11: 4000 gold
            Assert.Equal(12, tutorial.Step);
            Assert.Contains("WindowBotLeft/btnMarket", player.Screen());
            player.Execute("tap btnSun"); // step 12: the sun's page
            player.Execute("wait 1");
            player.Execute("tap WindowBonusSun/btnClose");
            player.Execute("wait 6"); // step 13: 80000 gold
            Assert.Equal(14, tutorial.Step);
            screen = player.Screen();
            Assert.Contains("WindowBackground/btnChain: button", screen);
            Assert.DoesNotContain("WindowBackground/btnChain: button (disabled)", screen);
            Assert.Contains("WindowTopRight/btnQuests: button", screen);
            Assert.False(string.IsNullOrEmpty(ReferenceType.Quests.GetDatas<DataQuestsFarm>().ActiveItems[0])); // quests run
            // Beds 2 to 4 join the two already planted, giving the 5 beds that step 14 asks for.
            for (var i = 2; i < 5; i++)
                Plant(player, i);
            player.Execute("wait 3"); // step 14: 5 beds
            Assert.Equal(15, tutorial.Step);
            player.Execute("tap btnMarket"); // step 15: the market's page
            player.Execute("wait 1");
            Assert.Equal(16, tutorial.Step);
            player.Execute("tap WindowMarket/btnClose");
            player.Execute("wait 1");
            Plant(player, 5);
            player.Execute("tap btnMarket");
            player.Execute("wait 1");
            // The market button with its ad timer starts the harvest. The tutorial then asks for
            // every bed to be harvested.
            player.Execute("tap WindowMarket/btnMarket"); // an ad: the harvest
            player.Execute("wait 5");
            Assert.Contains("WindowTutorial/text: text \"Harvest every bed\"", player.Screen());
            // Each of the six beds is tapped twelve times, with a short wait after each tap, so
            // every bed is fully harvested.
            for (var i = 0; i < 6; i++)
                for (var k = 0; k < 12; k++)
                {
                    player.Execute($"tap Slot_{i}");
                    player.Execute("wait 0.3");
                }
            // Harvesting every bed completes step 16. The wait lets the cart leave and the
            // tutorial reach 17.
            player.Execute("wait 5"); // step 16: every bed harvested
            Assert.Equal(17, tutorial.Step);
            player.Execute("tap WindowNextSeason/btnMarket");
            player.Execute("wait 1");
            player.Execute("tap WindowNewSeasonBonus/btnClose");
            player.Execute("wait 3");
            // After the new-season bonus closes, the next tutorial message explains the seeds.
            Assert.Contains("WindowTutorial/text: text \"Seeds from the market raise all your profits\"", player.Screen());
        }

        [Fact]
        public void X1_SoundsAndMusicFollowTheSettingsAndThePages()
        {
            // Step 11 makes the market button available, so page changes can switch the music.
            var player = GardenAfterTutorial();
            Assert.Contains("audio: music_garden, volume 1", player.Screen());
            Assert.Contains("audio: ambient, volume 1", player.Screen());
            player.Execute("tap btnMarket");
            player.Execute("wait 3");
            Assert.Contains("audio: music_market, volume 1", player.Screen());
            Assert.DoesNotContain("audio: music_garden", player.Screen());
            player.Execute("tap WindowMarket/btnClose");
            player.Execute("wait 3");
            Assert.Contains("audio: music_garden, volume 1", player.Screen());

            player.Execute("tap WindowTopRight/btnSettings");
            player.Execute("wait 1");
            // Music off removes every music track. Sound off leaves the ambient track playing at
            // volume 0.
            player.Execute("tap toggleMusic");
            player.Execute("tap toggleSound");
            player.Execute("wait 1");
            Assert.DoesNotContain("audio: music_", player.Screen());
            Assert.Contains("audio: ambient, volume 0", player.Screen());
            player.Execute("tap WindowSettingsFarm/btnClose");
            // Pages are switched while music is off, so turning it back on must restore the
            // garden's track rather than the market's.
            player.Execute("tap btnMarket"); // another page's music, then the garden's, while music is off
            player.Execute("wait 3");
            player.Execute("tap WindowMarket/btnClose");
            player.Execute("wait 3");
            player.Execute("tap WindowTopRight/btnSettings");
            player.Execute("wait 1");
            player.Execute("tap toggleMusic");
            player.Execute("tap toggleSound");
            player.Execute("wait 1");
            // With both settings back on, the garden music and the ambient sound play again at
            // volume 1.
            Assert.Contains("audio: music_garden, volume 1", player.Screen());
            Assert.Contains("audio: ambient, volume 1", player.Screen());
        }

        [Fact]
        public void Texts_EachLanguageHoldsTheSameKeysInItsOwnWords()
        {
            // Reads the localization files copied next to the test binaries. Each language is a
            // JSON object of key-to-text pairs.
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", "farm", "Localization");
            System.Collections.Generic.Dictionary<string, string> Read(string language) =>
                System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(File.ReadAllText(Path.Combine(folder, language + ".json")));
            var english = Read("English");
            var latAm = Read("Catalan"); // (the code's stand for LatAm Spanish)
            // Both languages must define exactly the same set of keys, compared in sorted order so
            // file order does not matter.
            Assert.Equal(System.Linq.Enumerable.OrderBy(english.Keys, k => k), System.Linq.Enumerable.OrderBy(latAm.Keys, k => k));
            // No English text may be the same as its key.
            Assert.All(english, pair => Assert.NotEqual(pair.Key, pair.Value));
            // Checks one known translated line, the same one the settings test expects on screen.
            Assert.Contains("Toca la parcela vacía y siembra tu primer cultivo", latAm.Values);
        }
    }
}
