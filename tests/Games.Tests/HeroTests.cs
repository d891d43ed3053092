/*
 * Drives Flappy Hero through a Player that starts the game with StartHero.Create, runs text
 * commands such as tap and wait (in seconds), and renders the UI as text lines that the asserts
 * search. The constructor gives each test its own save folder, so a new Player started inside a
 * test reads what the earlier one saved: gold, day counters, bought skins and seasons. Helpers
 * read game data through ReferenceType lookups and the page through StaticType.UI. Paid makes
 * purchase taps be answered as paid. AfterARun posts RequestPage messages itself to reach the
 * windows that follow a run.
 */
using System;
using System.IO;
using CyreLor;
using CyreLor.HERO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // Flappy Hero from its start, through the player's commands (jobs H1–H3, H7, H9), and the windows after a run
    // (H4–H6), which no run of the first commit opens: the tests request their pages as a run would.
    public class HeroTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty folder; the
        /// "N" format gives 32 hex digits with no hyphens.
        /// </summary>
        public HeroTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        private static Player Start()
        {
            // Every call makes a new Player over the same folder, which is how the tests restart
            // the game and check what was saved.
            var player = new Player();
            // The one second of frames lets the first page open before the test reads CurrentPage.
            player.Start(StartHero.Create);
            player.Execute("wait 1");
            return player;
        }

        // The main menu after a first start: the day's bonus is collected.
        private static Player MainMenu()
        {
            var player = Start();
            // Collecting day 1 raises gold to the 60 that H1 and the death-screen tests count
            // from.
            player.Execute("tap collectButtonV");
            // Three seconds let the bonus window close back to the Base page.
            player.Execute("wait 3");
            return player;
        }

        /// <summary>
        /// Looked up on each read, so an assertion sees the value after the latest command.
        /// </summary>
        private static DataResource Gold => ReferenceType.Resources.GetData<DataResource>("resources.gold");

        private static DataLong Long(string id) => ReferenceType.Longs.GetData<DataLong>(id);

        private static DataUnitHero Unit(string id) => ReferenceType.Units.GetData<DataUnitHero>(id);

        private static DataSeason Season(string id) => ReferenceType.Seasons.GetData<DataSeason>(id);

        private static Page CurrentPage => StaticType.UI.Instance<IUI>().CurrentPage;

        /// <summary>
        /// AnswerPaid is static, so it would carry into later purchases and other tests if it were
        /// left on.
        /// </summary>
        private static void Paid(Action buy)
        {
            StoreStandIn.AnswerPaid = true;
            try
            {
                buy();
            }
            finally
            {
                StoreStandIn.AnswerPaid = false;
            }
        }

        [Fact]
        public void H1_MainMenuBuildsTheTowerForGoldThenShowsTheGoldStillNeeded()
        {
            var player = MainMenu();
            var screen = player.Screen();
            Assert.Contains("WindowMainMenu/buildButton/cost: text \"30\"", screen);
            Assert.Contains("resources.gold: 60", screen);
            Assert.Contains("towers.main: grade 0, cost 30", screen);

            // Building spends the 30 of the 60 gold, leaving 30; grade 1 costs 100, so the window
            // shows 100 - 30 = 70 still needed.
            player.Execute("tap buildButton");
            screen = player.Screen();
            Assert.Equal(30, Gold.Value);
            Assert.Contains("towers.main: grade 1, cost 100", screen);
            Assert.DoesNotContain("WindowMainMenu/buildButton", screen);
            Assert.Contains("WindowMainMenu/buildIn: text \"Gold needed to build\"", screen);
            Assert.Contains("WindowMainMenu/buildIn/amount: text \"70\"", screen);

            // On a restart the bonus is already claimed today, so the game opens on Base, and the
            // tower keeps grade 1.
            player = Start();
            Assert.Equal(Page.Base, CurrentPage);
            Assert.Contains("towers.main: grade 1, cost 100", player.Screen());
        }

        [Fact]
        public void H2_DailyBonusPromptsOnANewDayAndPaysTheDaysCoins()
        {
            var player = Start();
            Assert.Equal(Page.DailyBonus, CurrentPage);
            Assert.Contains("verticalViewPort/0/ItemDailyBonus(Clone)/today: text \"today\"", player.Screen());
            player.Execute("tap collectButtonV");
            // After the tap the button shows disabled while the window waits to close.
            Assert.Contains("WindowsDailyBonus/verticalViewPort/collectButtonV: button (disabled)", player.Screen());
            player.Execute("wait 3");
            Assert.Equal(Page.Base, CurrentPage);
            Assert.Equal(60, Gold.Value);

            for (var i = 1; i < 9; i++)
                Unit($"units.{i}").Reward(null, null); // all but 5 skins owned: fewer than the roulette's 6 rewards
            // A few frames run after the data change before the next Start reads the save; the
            // same pattern comes after each change below.
            player.Execute("wait 0.1");
            player = Start();
            Assert.Equal(Page.Base, CurrentPage); // the same day: no prompt
            Assert.Contains("WindowMainMenu/gameStart: button", player.Screen());
            AfterARun(player, Page.Roulette); // the wheel too offers the skins still unowned
            // The roll costs 100 and 60 gold are held: 100 - 60 = 40.
            Assert.Contains("WindowFortune/rollIn/amount: text \"40\"", player.Screen());

            // Moving the stored claim day back by one makes today read as the next day.
            Long("longs.daily.days").Increment(-1); // a day later
            player.Execute("wait 0.1");
            player = Start();
            Assert.Equal(Page.DailyBonus, CurrentPage);
            Assert.Contains("verticalViewPort/0/ItemDailyBonus(Clone)/opened: text \"opened\"", player.Screen());
            Assert.Contains("verticalViewPort/1/ItemDailyBonus(Clone)/today: text \"today\"", player.Screen());
            player.Execute("tap collectButtonV");
            player.Execute("wait 3");
            // Day 2 pays 15: 60 + 15 = 75.
            Assert.Equal(75, Gold.Value);

            Long("longs.daily.days").Increment(-2); // a day missed: the week starts again, day 1 shown and paid
            player.Execute("wait 0.1");
            player = Start();
            Assert.Contains("verticalViewPort/0/ItemDailyBonus(Clone)/today: text \"today\"", player.Screen());
            player.Execute("tap collectButtonV");
            player.Execute("wait 3");
            // Day 1 pays 10 again: 75 + 10 = 85.
            Assert.Equal(85, Gold.Value);

            Long("longs.daily.days").Set(DateTime.Now.DayOfYear + 1); // the last claim on a later day of the year: last year
            player.Execute("wait 0.1");
            Start();
            // A stored day past today's day of the year still brings the prompt.
            Assert.Equal(Page.DailyBonus, CurrentPage);
        }

        [Fact]
        public void DailyBonusSeventhDayWinsAnUnboughtSkinAndStartsTheWeekAgain()
        {
            var player = MainMenu();
            // Both the collected days and the counter are set to six, so the next claim is the
            // seventh.
            Long("longs.daily").Set(6); // six days collected
            Long("longs.daily.counter").Set(6);
            Long("longs.daily.days").Increment(-1);
            player.Execute("wait 0.1");
            player = Start();
            Assert.Contains("WindowsDailyBonus/verticalViewPort/extraCurrentMarkV: text \"today\"", player.Screen());
            player.Execute("tap collectButtonV");
            Assert.Contains("WindowCongratulation/rewardIcon: sprite hero.", player.Screen());
            Assert.Contains("WindowCongratulation/caption: text \"You got\"", player.Screen());
            Assert.DoesNotContain("WindowsDailyBonus", player.Screen());
            // Two bought units: units.0, which starts owned, and the skin just won.
            Assert.Equal(2, ReferenceType.Units.GetDatas<DataUnitsHero>().Items.FindAll(u => ((DataUnitHero)u).Bought).Count);
            player.Execute("wait 4");
            Assert.Equal(Page.Base, CurrentPage);
            // After the seventh day both counters are back at 0.
            Assert.Equal(0, Long("longs.daily").Value);
            Assert.Equal(0, Long("longs.daily.counter").Value);
        }

        [Fact]
        public void H3_SkinsBrowseBuyUnpaidThenBoughtOneIsSelected()
        {
            var player = MainMenu();
            player.Execute("tap btnSkins");
            Assert.Equal(Page.Shop, CurrentPage);
            Assert.Contains("ItemSkinInformer(Clone)/selected: text \"In use\"", player.Screen()); // the skin in use
            player.Execute("tap ItemLevelSkin(Clone)#4"); // units.3
            var screen = player.Screen();
            Assert.Contains("ItemSkinInformer(Clone)/buyButton/cost: text \"Buy\\n$1.99\"", screen);
            Assert.Contains("ItemLevelSkin(Clone)/skinIcon: sprite hero.3", screen);

            // AnswerPaid is off, so the store answers unpaid: the skin stays unbought and the buy
            // button stays.
            player.Execute("tap buyButton"); // unpaid
            Assert.False(Unit("units.3").Bought);
            Assert.Contains("ItemSkinInformer(Clone)/buyButton", player.Screen());

            Paid(() => player.Execute("tap buyButton"));
            Assert.True(Unit("units.3").Bought);
            Assert.Contains("ItemSkinInformer(Clone)/playButton: button", player.Screen());
            player.Execute("tap playButton");
            // Selecting units.3 clears units.0, so only one skin is current.
            Assert.True(Unit("units.3").Current);
            Assert.False(Unit("units.0").Current);
            Assert.Contains("ItemSkinInformer(Clone)/selected", player.Screen());

            // Restarting checks that the chosen skin is saved.
            player = Start();
            Assert.True(Unit("units.3").Current);
        }

        [Fact]
        public void H7_SeasonsBrowseBuyUnpaidAndPlayABoughtOne()
        {
            var player = MainMenu();
            player.Execute("tap btnSeasons");
            Assert.Equal(Page.GameMode, CurrentPage);
            var screen = player.Screen();
            Assert.Contains("WindowSeasons/seasonNameText: text \"Season 1\"", screen);
            Assert.Contains("WindowSeasons/playButton: button", screen);

            // The right arrow goes from Season 1 to Season 2, whose data id is seasons.1.
            player.Execute("tap rightArrow");
            screen = player.Screen();
            Assert.Contains("WindowSeasons/seasonNameText: text \"Season 2\"", screen);
            Assert.Contains("WindowSeasons/seasonCostText: text \"$2.99\"", screen);
            Assert.Contains("WindowSeasons/buyButton: button", screen);
            player.Execute("tap buyButton"); // unpaid
            Assert.False(Season("seasons.1").Bought);

            Paid(() => player.Execute("tap buyButton"));
            Assert.True(Season("seasons.1").Bought);
            Assert.Equal(0, Season("seasons.0").DataPurchase.Count); // the one shown was bought
            Assert.Contains("WindowSeasons/playButton: button", player.Screen());
            player.Execute("tap rightArrow");
            player.Execute("tap leftArrow"); // browsing onto a bought season makes it current
            Assert.Same(Season("seasons.1"), ReferenceType.Seasons.GetDatas<DataSeasons>().Current);
            Assert.False(Season("seasons.0").Current);

            // Reopening the window shows the season that is now current.
            player.Execute("tap WindowSeasons/btnClose");
            player.Execute("tap btnSeasons");
            Assert.Contains("WindowSeasons/seasonNameText: text \"Season 2\"", player.Screen());
            Assert.Contains("WindowSeasons/playButton: button", player.Screen()); // its play sends ToBattle: no run takes it

            player.Execute("wait 0.1");
            player = Start(); // a new session opens on the current season and browses from it
            player.Execute("tap btnSeasons");
            // One step left from Season 2 shows Season 1, so the window opened on Season 2.
            player.Execute("tap leftArrow");
            Assert.Contains("WindowSeasons/seasonNameText: text \"Season 1\"", player.Screen());
        }

        [Fact]
        public void H9_SettingsThenExitCancelsOrQuitsTheRun()
        {
            var player = MainMenu();
            player.Execute("tap btnSettings");
            Assert.Equal(Page.Settings, CurrentPage);
            Assert.Contains("WindowSettings/restorePurchaseButton: button", player.Screen());
            // The restore tap is followed only by the close, which must still lead back to Base.
            player.Execute("tap restorePurchaseButton");
            player.Execute("tap WindowSettings/btnClose");
            Assert.Equal(Page.Base, CurrentPage);

            player.Execute("tap btnExit");
            Assert.Equal(Page.ExitMenu, CurrentPage);
            player.Execute("tap cancelButton");
            Assert.Equal(Page.Base, CurrentPage);

            var output = new StringWriter();
            // Run reads commands one line at a time and writes what they print; applyExit requests
            // the quit and no line after it runs.
            player.Run(new StringReader("tap btnExit\ntap applyExit\nscreen\n"), output);
            Assert.True(Application.QuitRequested);
            Assert.Equal("", output.ToString()); // the run ended before `screen`
        }

        // The Battle part, as the run would have it, and the page the run requests at its end.
        private static void AfterARun(Player player, Page page)
        {
            // The Battle page comes first because a run asks for its closing page from a battle;
            // each wait lets the page change take effect.
            StaticType.UI.Reaction(Message.RequestPage, Page.Battle);
            player.Execute("wait 0.1");
            StaticType.UI.Reaction(Message.RequestPage, page);
            player.Execute("wait 0.1");
        }

        [Fact]
        public void ContinueCountsDownToTheDeathScreenOrRevivesForAnAd()
        {
            var player = MainMenu();
            AfterARun(player, Page.BattleContinue);
            Assert.Contains("WindowDeathContinue/showADSButton: button", player.Screen());
            player.Execute("wait 2");
            // Two seconds after the window opens the timer reads 8, so it counts down from 10.
            Assert.Contains("WindowDeathContinue/timeText: text \"8\"", player.Screen());
            // Eight more seconds bring it to zero, and the death screen opens.
            player.Execute("wait 8");
            Assert.Equal(Page.Result, CurrentPage);
            Assert.Contains("WindowDeathHero/", player.Screen());

            AfterARun(player, Page.BattleContinue);
            player.Execute("tap showADSButton");
            Assert.Equal(Page.BattleContinue, CurrentPage);
            // Once the ad ends the hero is revived into Battle.
            player.Execute("wait 2"); // the ad
            Assert.Equal(Page.Battle, CurrentPage);
            Assert.DoesNotContain("WindowDeathContinue", player.Screen());
            // Ten more seconds stay on Battle: no countdown is left running.
            player.Execute("wait 10");
            Assert.Equal(Page.Battle, CurrentPage);
        }

        [Fact]
        public void DeathScreenRollsTheWheelOnlyWithItsPriceAndTheWheelPaysTheSectorItStopsAt()
        {
            var player = MainMenu();
            AfterARun(player, Page.Result);
            var screen = player.Screen();
            Assert.Contains("WindowDeathHero/prizeIn: text \"Gold needed for a prize\"", screen);
            Assert.Contains("WindowDeathHero/prizeIn/amountContainer/amount: text \"40\"", screen); // 100 - 60
            Assert.DoesNotContain("rollFortuneButton", screen);

            // 60 + 90 = 150 gold, enough for the roll's 100.
            Gold.Increment(90);
            player.Execute("wait 0.1");
            Assert.Contains("WindowDeathHero/winPrize: text \"Win a prize!\"", player.Screen());
            player.Execute("tap rollFortuneButton");
            Assert.DoesNotContain("WindowDeathHero", player.Screen());
            Assert.Contains("WindowFortune/startFortune/cost: text \"100\"", player.Screen());
            // Splitting on the prefix gives one more piece than there are sector lines.
            var sectors = player.Screen().Split("WindowFortune/sectors/").Length - 1;
            Assert.Equal(6, sectors);

            player.Execute("tap startFortune");
            // The wheel pays its price when it stops, so the loop waits for gold to fall to 150 -
            // 100 = 50, and gives up after 30 seconds.
            for (var i = 0; i < 30 && Gold.Value > 50; i++)
                player.Execute("wait 1"); // the wheel spins, stops, then the price is paid
            Assert.Equal(50, Gold.Value);
            // Taken before the wheel window closes, so its sector toggles can be checked
            // afterwards.
            var stopped = player.Screen();
            player.Execute("wait 1.1");
            Assert.DoesNotContain("WindowFortune", player.Screen());
            // units.0 is the default skin, so the single other bought unit is the one the wheel
            // paid.
            var won = ReferenceType.Units.GetDatas<DataUnitsHero>().Items.FindAll(u => ((DataUnitHero)u).Bought && !((DataUnitHero)u).Reference.IsDefault);
            Assert.Single(won);
            // The sector index is the position of the reward whose ResourceId is the won unit's
            // id.
            var sector = Array.FindIndex(ReferenceType.LootBox.GetData<DataLootBox>("roulettes.main").Reference.Rewards.Rewards, r => ((ReferencePrice)r).ResourceId == won[0].ReferenceId);
            Assert.Contains($"WindowFortune/sectors/{sector}: toggle on (disabled)", stopped);
            // Substring(6) drops the six characters of "units.", leaving the number the hero
            // sprite uses.
            Assert.Contains($"WindowCongratulation/rewardIcon: sprite hero.{won[0].ReferenceId.Substring(6)}", player.Screen());
            player.Execute("wait 4");
            Assert.Equal(Page.Roulette, CurrentPage);
            Assert.Contains("WindowFortune/rollIn: text \"Gold needed to roll\"", player.Screen());
            Assert.Contains("WindowFortune/rollIn/amount: text \"50\"", player.Screen()); // too little gold for another roll
            player.Execute("tap closeButton");
            // Closing the wheel goes back to the death screen.
            Assert.Equal(Page.Result, CurrentPage);
        }

        [Fact]
        public void DeathScreenGiftOpensTheChestWhenItsTimerHasRunOutAndTheChestPaysItsCoins()
        {
            var player = MainMenu();
            AfterARun(player, Page.Result);
            Assert.Contains("WindowDeathHero/gift/getGiftButton: button", player.Screen());
            player.Execute("tap getGiftButton");
            Assert.Equal(Page.ChestOpen, CurrentPage);
            player.Execute("tap openChestButton");
            player.Execute("wait 4");
            Assert.Equal(Page.Result, CurrentPage);
            Assert.Equal(60 + 60, Gold.Value); // a coin a frame while the chest shows (3 s: 60 of its 75 at 20 frames a second)

            var screen = player.Screen();
            Assert.DoesNotContain("getGiftButton", screen);
            Assert.Contains("WindowDeathHero/giftIn: text \"Next gift in\"", screen);
            Assert.Contains("WindowDeathHero/giftIn/time: text \"", screen); // an hour to wait
            // While the gift waits the tap finds nothing to open, and the page stays Result.
            player.Execute("tap getGiftButton");
            Assert.Equal(Page.Result, CurrentPage);

            // Moving the chest's stored time back by an hour lets its timer run out.
            ReferenceType.Resources.GetData<DataResource>("resources.time.chest").Increment(-3600); // an hour later
            player.Execute("wait 1.1");
            Assert.Contains("WindowDeathHero/gift/getGiftButton: button", player.Screen());
        }
    }
}
