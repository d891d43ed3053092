/*
 * Drives Merge Ship through a scripted Player that runs text commands ("tap", "drag", "type",
 * "wait"), then checks the text dump from Screen() and the game's data records. xUnit builds a new
 * instance of the class for each test, so every test starts with its own empty save folder. Most
 * tests begin from Played(), which runs the tutorial until a level 2 ship is on the track. The
 * helpers read slots, resources, bonuses and the current page from static registries, so they show
 * the game that Start created most recently. Away shifts the saved timestamps in profile.json and
 * a later Start reloads them, which is how time away is tested.
 */
using System;
using System.IO;
using CyreLor;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // Merge Ship: Idle Tycoon from its start, through the player's commands (jobs M1–M19 of mergeship).
    public class MergeShipTests
    {
        /// <summary>
        /// xUnit runs this constructor before each test, so no test sees progress saved by another.
        /// </summary>
        public MergeShipTests()
        {
            NewUser();
        }

        // Another new user: a save folder of its own.
        private static void NewUser()
        {
            // A new GUID in "N" format (32 hex digits, no hyphens) gives each call its own folder
            // under the temp path. The static persistentDataPath points the game at it, and Away
            // reads profile.json from the same place.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Creates the game from the StartMergeShip.Create factory and lets one second run before
        /// any command. Calling it again inside a test acts as a restart on the same save folder,
        /// which the offline, box-kind and time-away tests rely on.
        /// </summary>
        private static Player Start()
        {
            var player = new Player();
            player.Start(StartMergeShip.Create);
            // The result of "wait" is not checked because it targets no object, unlike the
            // commands sent through Do.
            player.Execute("wait 1");
            return player;
        }

        // A command that must reach its object.
        private static void Do(Player player, string command) => Assert.Equal("", player.Execute(command));

        /// <summary>
        /// Builds the hierarchy path of a slot's unit item. For example, Unit(2) gives
        /// "Slot[2]/unitRoot/ItemUnitMergeGames". The same path serves as a tap target and as
        /// either end of a drag.
        /// </summary>
        private static string Unit(int slot) => $"Slot[{slot}]/unitRoot/ItemUnitMergeGames";

        /// <summary>
        /// Indexes the Items of the slots data and casts the entry to DataSlot, so Slot(i) follows
        /// the row order that the Slot[i] paths on screen use.
        /// </summary>
        private static DataSlot Slot(int i) => (DataSlot)ReferenceType.Slots.GetDatas<DataSlots>().Items[i];

        /// <summary>
        /// The level is read through the unit reference the slot holds, so after a merge or a swap
        /// it reports the unit now in that slot.
        /// </summary>
        private static long Level(int slot) => Slot(slot).DataUnit.Reference.Level;

        /// <summary>
        /// Looks up a resource record by its id. Gold and Gems read it again on every access, so
        /// values taken before a command stay fixed while later reads change.
        /// </summary>
        private static DataResource Resource(string id) => ReferenceType.Resources.GetData<DataResource>(id);

        private static double Gold => Resource("resources.gold").Value;

        // A ship on the track earns on the wall clock while the frames run: a few gold more than expected, never less.
        private static void AssertGold(double expected) => Assert.InRange(Gold, expected - 0.5, expected + 20);

        private static double Gems => Resource("resources.gems").Value;

        /// <summary>
        /// The page currently open in the UI singleton. Tests compare it after a restart or a
        /// purchase to see which window took over.
        /// </summary>
        private static Page CurrentPage => StaticType.UI.Instance<IUI>().CurrentPage;

        // A new user's first start played through the tutorial: two generated boxes opened and merged, the ship put on
        // the track; the popups closed. Slot[1] holds a level 2 ship on the track, the others are empty.
        private static Player Played()
        {
            // Start already waits one second, and this second wait gives the tutorial time to show
            // its first step.
            var player = Start();
            player.Execute("wait 1");
            // Opens the tutorial's first generated box in Slot[0].
            Do(player, "tap " + Unit(0));
            // After two seconds the second box has arrived in Slot[1].
            player.Execute("wait 2");
            Do(player, "tap " + Unit(1));
            player.Execute("wait 1");
            // Merges the two level 1 ships. The result, a level 2 ship, lands in Slot[1] and
            // Slot[0] is emptied.
            Do(player, $"drag {Unit(0)} {Unit(1)}");
            player.Execute("wait 4"); // the new feature (fast buy) closes by itself
            // Closes the window that announces the new level 2 ship.
            Do(player, "tap WindowNewResearch/btnClose");
            player.Execute("wait 1");
            // Dropping the ship onto PanelTrack puts it on the track. Its slot keeps the unit,
            // which the returnButton taps in other tests use.
            Do(player, $"drag {Unit(1)} PanelTrack");
            player.Execute("wait 1");
            // Makes every test built on Played fail right here if the tutorial did not complete.
            Assert.True(ReferenceType.Tutorials.GetData<DataTutorial>("tutorials.main").IsCompleted);
            return player;
        }

        [Fact]
        public void M1_StartShowsTheMainScreenAndOfflineEarningsAfterTimeAway()
        {
            var player = Start();
            var screen = player.Screen();
            // A first start opens on the base page: 500 gold, 0 of 2 spawns used, four slots in
            // row 0.
            Assert.Equal(Page.Base, CurrentPage);
            Assert.Contains("WindowMain/PanelGold/gold: text \"500\"", screen);
            Assert.Contains("WindowMain/PanelSpawns/info: text \"0/2\"", screen);
            for (var i = 0; i < 4; i++)
                Assert.Contains($"WindowMain/PanelSlots/Row[0]/Slot[{i}]", screen);
            Assert.Contains("Slot[0]: box Generated (level 1)", screen); // the tutorial's first case

            // Played() replaces the first player. The constructor already gave this test its save
            // folder, so the tutorial runs from the state that the earlier start left there.
            player = Played();
            // A level 2 ship on the track earns 2 gold a second.
            Assert.Contains("WindowMain/PanelGold/perSecond: text \"2/sec\"", player.Screen());
            Away(3600);
            player = Start();
            Assert.Equal(Page.OfflineEarning, CurrentPage);
            // At 2 gold a second, an hour away gives 2 × 3600 = 7200. The test checks only the
            // prefix "+7,2" because wall-clock time during the restart can add a little.
            Assert.Contains("WindowOfflineEarning/amount: text \"+7,2", player.Screen());
            Do(player, "tap WindowOfflineEarning/btnClose");
            Assert.Equal(Page.Base, CurrentPage);
            // After the restart the ship is still on the track in Slot[1].
            Assert.Contains("Slot[1]: level 2 on the track", player.Screen());
        }

        [Fact]
        public void M2_ShopBuysAUnitForGoldAndItsBoxLandsInAFreeSlot()
        {
            var player = Played();
            Do(player, "tap btnShop");
            Assert.Contains("WindowShop/units/content/ItemShopUnit(Clone)/btnBuy/ItemPriceViewUnit[units.ship001.gold]/textRight: text \"100\"",
                player.Screen());
            var gold = Gold;
            Do(player, "tap ItemPriceViewUnit[units.ship001.gold]");
            // The unit's price is 100 gold. AssertGold allows for the track ship earning during
            // the frames.
            AssertGold(gold - 100);
            // Slot[1] holds the ship, so the box goes to Slot[0], the first free slot. It stays
            // Hidden until it is tapped.
            Assert.Equal("units.ship001", Slot(0).UnitId);
            Assert.Equal(UnitState.Hidden, Slot(0).State);
            Assert.Contains("Slot[0]: box Bought (level 1)", player.Screen());
        }

        [Fact]
        public void M2_ShopWarnsWhenNoSlotIsFreeAndOpensTheGemShopWhenGemsAreShort()
        {
            var player = Played();
            // Three fast buys fill Slots 0, 2 and 3, and Slot[1] still holds the ship. That is
            // four of four, which the warning reports.
            for (var i = 0; i < 3; i++)
                Do(player, "tap btnFastBuy");
            Do(player, "tap btnShop");
            Assert.DoesNotContain("WindowShop/noSlots/", player.Screen()); // the warning and its close button hidden
            var gold = Gold;
            Do(player, "tap ItemPriceViewUnit[units.ship001.gold]");
            Assert.Contains("WindowShop/noSlots/panel/text: text \"4/4\"", player.Screen());
            // The purchase is refused, so no gold is spent.
            AssertGold(gold);
            Do(player, "tap WindowShop/noSlots/panel/buttonClose");
            Assert.DoesNotContain("WindowShop/noSlots/", player.Screen());

            Resource("resources.gold").Set(0); // the unit's price is now in gems
            Resource("resources.gems").Set(1);
            // Lets a frame run so the shop shows the unit's gems price before the tap.
            player.Execute("wait 0.1");
            Do(player, "tap ItemPriceViewUnit[units.ship001.gems]");
            Assert.Contains("WindowShopGem/content/ItemShopGem(Clone)/btnBuy", player.Screen());
            // Gems stay at 1: with too few gems the tap opens the gem shop instead of buying.
            Assert.Equal(1, Gems);
        }

        [Fact]
        public void M3_FastBuyPutsTheRecommendedUnitInAFreeSlotWithoutABox()
        {
            var player = Played();
            Assert.Contains("WindowMain/FastBuy/btnFastBuy/price: text \"100\"", player.Screen());
            var gold = Gold;
            Do(player, "tap btnFastBuy");
            AssertGold(gold - 100);
            // Fast buy places the unit already Normal, unlike the Hidden box from the shop in M2.
            Assert.Equal(UnitState.Normal, Slot(0).State);
            Assert.Contains("Slot[0]: level 1", player.Screen());
        }

        [Fact]
        public void M4_TappingADeliveredBoxOpensIt()
        {
            var player = Played();
            Do(player, "tap btnShop");
            Do(player, "tap ItemPriceViewUnit[units.ship001.gold]");
            Do(player, "tap WindowShop/btnClose");
            // A shop purchase is followed by the free-upgrade offer (see M13), which is closed
            // before the box is tapped.
            Do(player, "tap WindowUnitFreeUpgrade/btnClose");
            Assert.Equal(UnitState.Hidden, Slot(0).State);
            Do(player, "tap " + Unit(0));
            Assert.Equal(UnitState.Normal, Slot(0).State);
            Assert.Contains("Slot[0]: level 1", player.Screen());
            Assert.Contains("audio: box_open, volume 1", player.Screen()); // its sound
        }

        [Fact]
        public void M5_MergingTwoShipsOfALevelMakesTheNextAndShowsANewOneOnce()
        {
            var player = Played();
            // The two fast buys put level 1 ships in Slots 0 and 2.
            Do(player, "tap btnFastBuy");
            Do(player, "tap btnFastBuy");
            var experience = Resource("resources.experience").Value;
            // Dragging Slot[0] onto Slot[2] empties Slot[0] and leaves a level 2 ship in Slot[2].
            // The merge adds 2 experience.
            Do(player, $"drag {Unit(0)} {Unit(2)}");
            Assert.Null(Slot(0).UnitId);
            Assert.Equal(2, Level(2));
            Assert.Equal(experience + 2, Resource("resources.experience").Value);
            player.Execute("wait 1");
            Assert.DoesNotContain("WindowNewResearch", player.Screen()); // a level 2 ship was made before

            // Calls the level 2 ship back from the track to Slot[1], so two level 2 ships can
            // merge into level 3.
            Do(player, "tap Slot[1]/unitRoot/ItemUnitMergeGames/returnButton");
            Do(player, $"drag {Unit(1)} {Unit(2)}");
            Assert.Equal(3, Level(2));
            Do(player, "tap WindowLevelUp/btnClose"); // rank 2, from the first merge
            player.Execute("wait 5"); // the new feature (random bonuses) closes by itself
            Assert.Contains("WindowNewResearch/name: text \"Ship 3\"", player.Screen());
        }

        [Fact]
        public void M6_DraggingAShipToAnEmptySlotMovesIt()
        {
            var player = Played();
            Do(player, "tap btnFastBuy");
            Do(player, $"drag {Unit(0)} Slot[3]");
            Assert.Null(Slot(0).UnitId);
            Assert.Equal("units.ship001", Slot(3).UnitId);
            Assert.Contains("Slot[3]: level 1", player.Screen());
        }

        // Sum of the distances the track's ship moves over a second.
        private static float Travel(Player player, string ship)
        {
            var distance = 0f;
            var item = Player.Find(ship).transform;
            // Twenty steps of 0.05 seconds cover one second. Adding up each step's length gives
            // the path length, not the straight-line shift, so a ship that curves or loops still
            // counts its full distance.
            for (var i = 0; i < 20; i++)
            {
                var from = item.localPosition;
                player.Execute("wait 0.05");
                distance += Vector3.Distance(from, item.localPosition);
            }
            return distance;
        }

        [Fact]
        public void M7_AShipOnTheTrackEarnsGoldRunsFasterWhenTappedAndReturns()
        {
            var player = Played();
            const string ship = "ItemUnitMergeGames [units.ship002_1]";
            // The level label of the track's ship reads 2, the level of the ship Played put there.
            Assert.Contains($"PanelTrack/ItemWay(Clone)/units/{ship}/level: text \"2\"", player.Screen());
            var gold = Gold;
            // Twelve seconds make one lap, so the gold rises.
            player.Execute("wait 12"); // a lap: the cargo and exit points pay
            Assert.True(Gold > gold);

            var usual = Travel(player, ship);
            Do(player, "tap " + ship);
            // After the tap, the ship must cover more than 1.5 times its usual distance in the
            // same second.
            Assert.True(Travel(player, ship) > 1.5f * usual);

            Do(player, "tap Slot[1]/unitRoot/ItemUnitMergeGames/returnButton");
            Assert.Equal(UnitState.Normal, Slot(1).State);
            // Once the ship is back in its slot, it is gone from the track.
            Assert.DoesNotContain(ship, player.Screen());
        }

        [Fact]
        public void M8_DraggingAShipOntoTheRemoveButtonDiscardsIt()
        {
            var player = Played();
            Do(player, "tap btnFastBuy");
            // Dropping a ship onto btnRemove empties its slot without any merge or move.
            Do(player, $"drag {Unit(0)} btnRemove");
            Assert.Null(Slot(0).UnitId);
            Assert.Contains("Slot[0]: empty", player.Screen());
        }

        // Time away: the saved timestamps moved back by the given seconds (the game is restarted after it).
        private static void Away(double seconds)
        {
            // Reads the save that the running game wrote into the folder NewUser chose.
            var path = Path.Combine(Application.persistentDataPath, "profile.json");
            // Changes every "lastEarnedTS" value. A value under 1, such as an unset 0, stays as it
            // is. Any other value drops by the given seconds, so 5000.5 with an hour away becomes
            // 1400.5. The invariant culture keeps the decimal point a '.', so the rewritten text
            // still matches the pattern.
            var text = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(path), "\"lastEarnedTS\": ([0-9.]+)",
                m => double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) < 1 ? m.Value
                    : $"\"lastEarnedTS\": {(double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) - seconds).ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            // The next Start loads this file and finds the earnings time an hour earlier.
            File.WriteAllText(path, text);
        }

        // An hour away with the level 2 ship (2 gold a second) on the track: the offline window shows the earnings.
        private static Player Returned()
        {
            // The Player from Played is discarded. Only its save matters for the restart that
            // follows.
            Played();
            Away(3600);
            var player = Start();
            Assert.Equal(Page.OfflineEarning, CurrentPage);
            return player;
        }

        [Fact]
        public void M9_OfflineEarningsAreCollectedOnce()
        {
            var player = Returned();
            var earned = ReferenceType.Slots.GetDatas<DataSlots>().OfflineEarned;
            // An hour at 2 gold a second is 7200. The upper bound of 7300 allows for time that
            // passes during the restart.
            Assert.InRange(earned, 7200, 7300);
            var gold = Gold;
            Do(player, "tap WindowOfflineEarning/btnClose");
            AssertGold(gold + earned);
            // After collection the pending offline amount is reset to 0, so it cannot be collected
            // twice.
            Assert.Equal(0, ReferenceType.Slots.GetDatas<DataSlots>().OfflineEarned);
            Assert.DoesNotContain("WindowOfflineEarning", player.Screen());
        }

        [Fact]
        public void OfflineEarningsAreDoubledForAnAdTripledForGemsAndTheGemShopOpensWhenGemsAreShort()
        {
            var player = Returned();
            var earned = ReferenceType.Slots.GetDatas<DataSlots>().OfflineEarned;
            var gold = Gold;
            Do(player, "tap WindowOfflineEarning/btnAds");
            // Waiting three seconds lets the ad finish before the reward is checked.
            player.Execute("wait 3"); // the ad
            AssertGold(gold + 2 * earned);
            Assert.DoesNotContain("WindowOfflineEarning", player.Screen());

            // A second hour away on the same save gives a new offline amount to collect.
            Away(3600);
            player = Start();
            earned = ReferenceType.Slots.GetDatas<DataSlots>().OfflineEarned;
            gold = Gold;
            var gems = Gems;
            Do(player, "tap WindowOfflineEarning/btnGems");
            AssertGold(gold + 3 * earned);
            // Tripling the earnings costs 5 gems.
            Assert.Equal(gems - 5, Gems);

            Away(3600);
            Resource("resources.gems").Set(1);
            // A frame runs after the gems are lowered to 1 and before the restart.
            player.Execute("wait 0.1");
            player = Start();
            earned = ReferenceType.Slots.GetDatas<DataSlots>().OfflineEarned;
            gold = Gold;
            Do(player, "tap WindowOfflineEarning/btnGems");
            Assert.Equal(Page.GemShop, CurrentPage);
            AssertGold(gold);
            // Since the tripling was not paid for, the amount stays pending, ready to collect
            // later.
            Assert.Equal(earned, ReferenceType.Slots.GetDatas<DataSlots>().OfflineEarned); // still to collect
        }

        /// <summary>
        /// PermatentBonuses is the registry's name as it stands in the code.
        /// </summary>
        private static DataPermanentBonus Bonus(string id) => ReferenceType.PermatentBonuses.GetData<DataPermanentBonus>(id);

        [Fact]
        public void M10_PermanentUpgradesAndTycoonBoostsRaiseTheirGrade()
        {
            var player = Played();
            Do(player, "tap btnShop");
            Do(player, "tap WindowShop/tabOthers");
            Assert.DoesNotContain("\"Owned\"", player.Screen());
            Do(player, "tap ItemShopOthers[permanentBonuses.trackEarning.1]/btnBuy");
            // Played leaves 20 gems, as M14 shows after only unpaid buys. So grade 1 of track
            // earning costs 20 − 10 = 10 gems and raises income from 2 to 3 gold a second.
            Assert.Equal(1, Bonus("permanentBonuses.trackEarning").Grade);
            Assert.Equal(10, Gems);
            var screen = player.Screen();
            Assert.Contains("WindowMain/PanelGold/perSecond: text \"3/sec\"", screen);
            Assert.Contains("ItemShopOthers[permanentBonuses.trackEarning.1]/owned: text \"Owned\"", screen);
            // Exactly one line of the dump contains "Owned".
            Assert.Single(screen.Split('\n'), line => line.Contains("\"Owned\"")); // on the bought grade only

            Do(player, "tap WindowShop/btnClose");
            // The extra 6000 gold is enough for both offline-earnings grades to be bought.
            Resource("resources.gold").Increment(6000);
            Do(player, "tap btnTycoon");
            Assert.DoesNotContain(player.Screen().Split('\n'), line => line.StartsWith("UIMain/Base(Clone)/WindowShopTycoon/") && line.EndsWith("text \"0\"")); // a gold price has no level
            var gold = Gold;
            Do(player, "tap ItemShopTycoon(Clone)/btnBuy"); // the offline earnings, grade 1 for 1000 gold
            Assert.Equal(1, Bonus("permanentBonuses.offlineEarnings").Grade);
            AssertGold(gold - 1000);
            // After grade 1 the offline-earning summary reports a bonus of 2.
            Assert.Equal(2, StaticType.SummaryInfo.Instance<ISummaryInfo>().GetSummary(SettingName.OfflineEarning).Bonus);
            Do(player, "tap ItemShopTycoon(Clone)/btnBuy"); // grade 2, the last: its price and sale hide
            screen = player.Screen();
            Assert.Contains("ItemShopTycoon(Clone)/btnBuy/text: text \"Max level\"", screen);
            // At the last grade the sale label is hidden, so only one "0%" sale line remains.
            Assert.Single(screen.Split('\n'), line => line.Contains("/sale") && line.Contains("\"0%\"")); // the speed's only
        }

        [Fact]
        public void M11_TimeWarpPaysItsHoursOfEarningsAndTheSpeedBoostDoublesTheSpeed()
        {
            var player = Played();
            Do(player, "tap btnBoostShop");
            var gold = Gold;
            Do(player, "tap ItemPriceViewBoostShop[timeWarps.1h.price]");
            // A one-hour time warp pays an hour of earnings at 2 gold a second: 7200 gold, shown
            // as "7,200".
            AssertGold(gold + 2 * 3600);
            // Its price is 5 gems, taking the 20 gems left by Played down to 15.
            Assert.Equal(15, Gems);
            Assert.Contains("WindowCongratulate/text: text \"7,200\"", player.Screen());
            Do(player, "tap WindowCongratulate/btnExit");
            Do(player, "tap WindowShopBoost/btnClose");

            Do(player, "tap btnSpeedBoost");
            Do(player, "tap WindowSpeedBoost/btnAds");
            player.Execute("wait 3"); // the ad
            // The timer starts at five minutes, so just after the ad it reads 04:5x.
            Assert.Contains("WindowSpeedBoost/timer: text \"04:5", player.Screen());
            // The boost doubles the 2 gold a second to 4.
            Assert.Contains("WindowMain/PanelGold/perSecond: text \"4/sec\"", player.Screen());
        }

        [Fact]
        public void M12_TheFlyingBonusOpensItsWindowAndGivesItsBonusForGems()
        {
            var player = Played();
            Do(player, "tap btnFastBuy");
            Do(player, "tap btnFastBuy");
            Do(player, $"drag {Unit(0)} {Unit(2)}");
            Do(player, "tap Slot[1]/unitRoot/ItemUnitMergeGames/returnButton");
            // The same merges as in M5 make a level 3 ship.
            Do(player, $"drag {Unit(1)} {Unit(2)}"); // a level 3 ship: the random bonuses open
            Do(player, "tap WindowLevelUp/btnClose");
            player.Execute("wait 4");
            Do(player, "tap WindowNewResearch/btnClose");
            Assert.DoesNotContain("ItemRandomBonus", player.Screen());
            // Thirty-five seconds let a flying bonus appear. Which index shows up is not fixed, so
            // the test handles both.
            player.Execute("wait 35");
            var screen = player.Screen();
            var bonus = screen.Contains("ItemRandomBonus [0]") ? "ItemRandomBonus [0]" : "ItemRandomBonus [1]";
            Assert.Contains(bonus, screen);
            Do(player, "tap " + bonus);
            var gold = Gold;
            Do(player, "tap WindowRandomBonus/btnGems");
            Assert.DoesNotContain("ItemRandomBonus", player.Screen());
            if (bonus.EndsWith("[0]"))
                Assert.True(ReferenceType.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.earningboost").Left.current > 0);
            else
                AssertGold(gold + 4 * 600); // ten minutes of the level 3 ship's earnings
            player.Execute("wait 1");
            var info = bonus.EndsWith("[0]") ? "x2 earning for 5 minutes" : "10 minutes of earnings";
            Assert.Contains($"WindowCongratulate/text: text \"{info}\"", player.Screen());
        }

        [Fact]
        public void M13_ABoughtUnitIsUpgradedForAnAd()
        {
            var player = Played();
            Do(player, "tap btnShop");
            Do(player, "tap ItemPriceViewUnit[units.ship001.gold]");
            Do(player, "tap WindowShop/btnClose");
            // The offer after buying Ship 1 names Ship 3 as the upgrade.
            Assert.Contains("WindowUnitFreeUpgrade/newName: text \"Ship 3\"", player.Screen());
            Do(player, "tap WindowUnitFreeUpgrade/btnAds");
            // The ad replaces the unit in Slot[0] with units.ship003.
            Assert.Equal("units.ship003", Slot(0).UnitId);
            Assert.Contains("WindowUnitFreeUpgradeWow/name: text \"Ship 3\"", player.Screen());
        }

        [Fact]
        public void M14_GemPacksRemoveAdsAndVipAreUnpaid()
        {
            var player = Played();
            Do(player, "tap btnGemShop");
            Do(player, "tap ItemShopGem(Clone)/btnBuy");
            Do(player, "tap WindowShopGem/removeAds/btnRemoveAds");
            Do(player, "tap WindowShopGem/header/ItemHeader(Clone)");
            Do(player, "tap btnVip");
            Do(player, "tap WindowVIP/btnBuy");
            // Gems stay at the 20 left by Played, and no purchase record counts a buy.
            Assert.Equal(20, Gems);
            foreach (DataPurchase purchase in ReferenceType.Purchases.GetDatas<DataPurchases>().Items)
                Assert.Equal(0, purchase.Count);
        }

        [Fact]
        public void M15_AFinishedQuestIsClaimedAndTheCongratulationShowsItsReward()
        {
            var player = Played();
            // The ship's first lap sets the player's rating place, which the quest list then
            // shows.
            player.Execute("wait 3"); // the ship's first lap: the top places the player
            Do(player, "tap btnQuests");
            var screen = player.Screen();
            Assert.Contains("ItemQuestView(Clone)/name: text \"Get 1 ships of level 2\"", screen);
            Assert.Contains("ItemQuestView(Clone)/progress: text \"9999/100\"", screen); // the rating quest: the place, lower is better
            // The slider follows 100 / 9999 ≈ 0.01, so a lower place fills it more.
            Assert.Contains("ItemQuestView(Clone)/slider: slider 0.01", screen);
            Do(player, "tap btnClaim");
            // Claiming the level 2 ship quest adds 3 gems to the 20 left by Played.
            Assert.Equal(23, Gems);
            Assert.Contains("WindowCongratulate/text: text \"+3\"", player.Screen());
            // The claimed quest starts its next grade, quests.unit002.
            Assert.Equal(QuestState.Started, ReferenceType.Quests.GetData<DataQuest>("quests.unit002").State); // its next grade
            Do(player, "tap WindowCongratulate/btnExit");
            Assert.DoesNotContain("WindowCongratulate", player.Screen());
            Assert.Contains("WindowQuests/btnClose", player.Screen());
        }

        [Fact]
        public void M16_TheRouletteSpinsForAnAdAndPaysItsReward()
        {
            var player = Played();
            Do(player, "tap btnRoulette");
            // Three spins are available at first.
            Assert.Contains("WindowRoulette/count: text \"3/3\"", player.Screen());
            var wealth = Gold + Gems;
            Do(player, "tap WindowRoulette/btnAds");
            // Twenty-five seconds cover the ad and the wheel's spin until the congratulation page
            // opens.
            player.Execute("wait 25");
            Assert.Equal(Page.CongratulationRoulette, CurrentPage);
            // Each reward adds at least 5 to the combined gold and gems.
            Assert.True(Gold + Gems >= wealth + 5);
            Do(player, "tap WindowCongratulate/btnExit");
            Assert.Contains("WindowRoulette/count: text \"2/3\"", player.Screen());
        }

        [Fact]
        public void M17_ExchangeTradesGoldForGems()
        {
            var player = Played();
            Resource("resources.gold").Increment(2000);
            Do(player, "tap btnExchange");
            // The plus button raises the amount, which is then 2000 gold in exchange for 2 gems
            // (20 → 22).
            Do(player, "tap WindowExchange/btnPlus");
            var gold = Gold;
            Do(player, "tap WindowExchange/btnExchange");
            AssertGold(gold - 2000);
            Assert.Equal(22, Gems);
        }

        [Fact]
        public void M18_CareerShowsStatsAwardsAndSettingsAndTheNameIsEdited()
        {
            var player = Played();
            Do(player, "tap btnCareer");
            var screen = player.Screen();
            Assert.Contains("WindowCareer/stats/name: text \"Captain\"", screen);
            // The career stats show the track's earning of 2 with a gold icon.
            Assert.Contains("WindowCareer/stats/earning/ItemParamView(Clone)/value: text \"2\"", screen);
            Assert.Contains("WindowCareer/stats/earning/ItemParamView(Clone)/icon: sprite gold", screen);
            Do(player, "tap WindowCareer/tabs/glory");
            Assert.Contains("WindowCareer/glory/collected: text \"Collected 0/3\"", player.Screen());
            Do(player, "tap WindowCareer/tabs/settings");
            screen = player.Screen();
            // The version and player id texts start with a space.
            Assert.Contains("WindowCareer/settings/version: text \" 1.0\"", screen);
            Assert.Contains("WindowCareer/settings/playerId: text \" 100001\"", screen);
            Do(player, "tap btnRestore");
            Do(player, "tap WindowCareer/tabs/stats");
            Do(player, "tap btnEditName");
            Assert.Equal("", player.Type("WindowEditUsername/input", "   ")); // spaces only: cleared, no name to take
            Assert.Contains("WindowEditUsername/btnContinue: button (disabled)", player.Screen());
            Do(player, "type WindowEditUsername/input Admiral");
            Do(player, "tap btnContinue");
            Assert.Contains("WindowCareer/stats/name: text \"Admiral\"", player.Screen());
            // The edited name is also stored in the strings.login record.
            Assert.Equal("Admiral", ReferenceType.Strings.GetData<DataString>("strings.login").Value);

            Do(player, "tap WindowCareer/tabs/settings");
            Do(player, "tap WindowCareer/btnClose");
            // Opening the window again shows the stats tab, not the settings tab open when it was
            // closed.
            Do(player, "tap btnCareer"); // it opens on the stats tab again
            Assert.Contains("WindowCareer/stats/name: text \"Admiral\"", player.Screen());
            Assert.DoesNotContain("WindowCareer/settings/version", player.Screen());
        }

        [Fact]
        public void M19_RankUpShowsTheLevelUpPopupAndPaysItsRewards()
        {
            var player = Played();
            Do(player, "tap btnFastBuy");
            Do(player, "tap btnFastBuy");
            // The merge gives 2 experience, which reaches rank 2.
            Do(player, $"drag {Unit(0)} {Unit(2)}"); // 2 more experience: rank 2
            var screen = player.Screen();
            Assert.Contains("WindowLevelUp/level: text \"2\"", screen);
            Assert.Contains("WindowLevelUp/awards/ItemLevelUpAward(Clone)/name: text \"Slot\"", screen);
            // Rank 2 adds 5 gems to the 20 left by Played, a fifth slot, and a third spawn.
            Assert.Equal(25, Gems);
            Assert.Equal(5, ReferenceType.Slots.GetDatas<DataSlots>().Items.Count);
            Assert.Equal(3, ReferenceType.Slots.GetDatas<DataSlots>().Spawns);
            // The spawn panel now reads "1/3" with three spawns available.
            Assert.Contains("WindowMain/PanelSpawns/info: text \"1/3\"", screen);
        }

        [Fact]
        public void DifferentLevelsSwapATopShipDoesNotMergeAndNothingMovesDuringTheTutorial()
        {
            var player = Start();
            player.Execute("wait 1");
            Do(player, "tap " + Unit(0));
            // While the tutorial waits for its own step, this drag is ignored and the unit stays
            // in Slot[0].
            Do(player, $"drag {Unit(0)} Slot[3]"); // the tutorial asks for its case first
            Assert.Equal("units.ship001", Slot(0).UnitId);

            // A second new save folder in the same test, so Played starts again from a first
            // start.
            NewUser();
            player = Played();
            Do(player, "tap btnFastBuy");
            Do(player, "tap Slot[1]/unitRoot/ItemUnitMergeGames/returnButton");
            // Slot[0] has a level 1 ship and Slot[1] the recalled level 2 ship. Different levels
            // swap, as the next two asserts check.
            Do(player, $"drag {Unit(0)} {Unit(1)}"); // level 1 onto level 2
            Assert.Equal(2, Level(0));
            Assert.Equal(1, Level(1));

            // The level 8 units are placed straight into the slot data, without the shop.
            Slot(2).SetUnit("units.ship008", UnitAction.Moved);
            Slot(3).SetUnit("units.ship008", UnitAction.Moved);
            // A frame passes so the slots show the new units before the drag.
            player.Execute("wait 1");
            Do(player, $"drag {Unit(2)} {Unit(3)}");
            // Both slots keep level 8: ships of the top level do not merge.
            Assert.Equal(8, Level(2));
            Assert.Equal(8, Level(3));
        }

        [Fact]
        public void ABoxKeepsItsKindAfterARestart()
        {
            var player = Played();
            Do(player, "tap btnShop");
            Do(player, "tap ItemPriceViewUnit[units.ship001.gold]");
            // A restart on the same save still finds a Bought box in Slot[0].
            player = Start();
            Assert.Equal(UnitBoxType.Bought, Slot(0).BoxType);
            Assert.Contains("Slot[0]: box Bought (level 1)", player.Screen());
        }
    }
}
