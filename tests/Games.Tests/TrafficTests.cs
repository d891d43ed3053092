using System;
using System.IO;
using CyreLor;
using CyreLor.TRAFFIC;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // traffic from its start, through the player's commands (jobs T1–T5).
    public class TrafficTests
    {
        public TrafficTests()
        {
            // Each test starts from a new data folder, so stage 1 is shown and money starts at 0.
            // The near miss test's money check relies on that.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        private static Player Start()
        {
            var player = new Player();
            player.Start(StartTraffic.Create);
            player.Execute("wait 1");
            return player;
        }

        private static Page CurrentPage => StaticType.UI.Instance<IUI>().CurrentPage;

        /// <summary>
        /// The value is read at each use. Storing it in a local before a tap and comparing
        /// afterwards gives the change that tap made.
        /// </summary>
        private static double Money => ReferenceType.Resources.GetData<DataResource>("resources.money").Value;

        private static VehicleTraffic Vehicle => StaticType.GameManager.Instance<GameControllerTraffic>().Vehicle;

        // Stage 1 driven to its end with the button held, its reward collected: stage 2 (the train crossing) in the menu.
        private static Player SecondStage()
        {
            var player = Start();
            player.Execute("tap start");
            // Eight seconds of hold reaches stage 1's finish, as T2 checks with 3 + 5.
            player.Execute("hold 8");
            player.Execute("tap okButton");
            return player;
        }

        [Fact]
        public void T1_MainMenuShowsTheStageAndItsRewardAndStartStartsTheDrive()
        {
            var player = Start();
            var screen = player.Screen();
            Assert.Contains("WindowMainMenu/stage: text \"Stage 1\"", screen);
            Assert.Contains("WindowMainMenu/reward: text \"100\"", screen);
            Assert.NotNull(Player.Find("signal/prop_Light")); // the first traffic car's signal plays on the first load
            Assert.Equal(Page.Base, CurrentPage);

            player.Execute("tap start");
            player.Execute("wait 1");
            screen = player.Screen();
            Assert.Equal(Page.GameMode, CurrentPage);
            Assert.DoesNotContain("WindowMainMenu", screen);
            Assert.Contains("PanelMain/currentLevel: text \"1\"", screen);
            Assert.Contains("car: 1% of the way, speed 2.8", screen); // the passenger is in: the car rolls at its lowest speed (3, less the drag)
        }

        [Fact]
        public void T2_HoldDrivesTheCarToTheFinishAndWinsACrashIntoTheTrainFails()
        {
            var player = Start();
            player.Execute("tap start");
            player.Execute("hold 3");
            Assert.Contains("speed 18.9", player.Screen()); // the top speed (20) as the drag leaves it
            player.Execute("hold 5");
            Assert.Equal(Page.Result, CurrentPage);
            var screen = player.Screen();
            Assert.Contains("WindowResult/rewardText: text \"100\"", screen);
            // The money line is kept at the finish. After ten more seconds the same line must
            // still be in the dump.
            var money = Array.Find(screen.Split('\n'), l => l.Contains("/money/text: "));
            player.Execute("wait 10");
            Assert.Contains(money, player.Screen()); // the car stopped where no traffic passes: no near misses after the finish

            player.Execute("tap okButton");
            player.Execute("tap start");
            // On stage 2, holding for eight seconds straight from the start runs into the train at
            // 68% of the way.
            player.Execute("hold 8");
            Assert.Equal(Page.Fail, CurrentPage);
            Assert.True(Vehicle.IsCrashed);
            Assert.Contains("WindowFail/completedText: text \"Completed 68%\"", player.Screen());
        }

        [Fact]
        public void T3_ACrashPastHalfTheWayRevivesForAnAdAndTheDriveGoesOnToTheFinish()
        {
            var player = SecondStage();
            player.Execute("tap start");
            // The same hold on stage 2 crashes past half the way, so the fail window shows the
            // revive button. After the ad the car is no longer crashed, and four more seconds of
            // hold reach the finish.
            player.Execute("hold 8");
            Assert.Equal(Page.Fail, CurrentPage);
            Assert.Contains("WindowFail/reviveParent/reviveButton: button", player.Screen());

            player.Execute("tap reviveButton");
            player.Execute("wait 3"); // the ad
            Assert.Equal(Page.GameMode, CurrentPage);
            Assert.False(Vehicle.IsCrashed);
            player.Execute("hold 4");
            Assert.Equal(Page.Result, CurrentPage);
            Assert.Contains("WindowResult/levelText: text \"Stage 2\"", player.Screen());
        }

        [Fact]
        public void T4_ResultCollectsTheStageRewardOrTwiceItForAnAd()
        {
            var player = Start();
            player.Execute("tap start");
            player.Execute("hold 8");
            var money = Money;
            player.Execute("tap okButton");
            // Ok adds stage 1's reward of 100 once. On stage 2, x2 adds 200 after the ad, twice
            // the same reward of 100.
            Assert.Equal(money + 100, Money);
            Assert.Equal(Page.Base, CurrentPage);
            Assert.Contains("WindowMainMenu/stage: text \"Stage 2\"", player.Screen());

            player.Execute("tap start");
            player.Execute("wait 2"); // the train passes before the car reaches the crossing
            player.Execute("hold 8");
            Assert.Equal(Page.Result, CurrentPage);
            money = Money;
            player.Execute("tap x2Button");
            player.Execute("wait 3"); // the ad
            Assert.Equal(money + 200, Money);
            Assert.Contains("WindowMainMenu/stage: text \"Stage 3\"", player.Screen());

            // The new start uses the same data folder, so stage 3 and the money are read back.
            player = Start(); // the stage and the money are kept
            Assert.Contains("WindowMainMenu/stage: text \"Stage 3\"", player.Screen());
            Assert.Equal(money + 200, Money);
        }

        [Fact]
        public void T5_GarageBuysARandomCarNotYetOwnedAndSelectsAnOwnedOne()
        {
            var player = SecondStage();
            var units = ReferenceType.Units.GetDatas<DataUnitsTraffic>();
            Assert.Equal("units.0", units.Current.ReferenceId);
            var money = Money;
            player.Execute("tap btnGarage");
            Assert.Equal(Page.Shop, CurrentPage);
            Assert.Contains("WindowGarage/buyParent/price: text \"100\"", player.Screen());
            // Buying spends the price of 100, and the four-second roulette sets a car other than
            // units.0 as current and bought. Single then requires exactly one bought car besides
            // the first.
            player.Execute("tap buttonBuy");
            player.Execute("wait 4"); // the roulette
            Assert.Equal(money - 100, Money);
            var bought = units.Current;
            Assert.NotEqual("units.0", bought.ReferenceId);
            Assert.True(bought.Bought);
            Assert.Single(units.Items, u => ((DataUnitTraffic)u).Bought && u != units.Items[0]);
            Assert.Contains("WindowGarage/buyParent/buttonBuy: button (disabled)", player.Screen()); // too little money left

            player.Execute("tap ItemUnit(Clone)/button"); // the first car, owned from the start
            player.Execute("tap buttonSelect");
            Assert.Equal("units.0", units.Current.ReferenceId);
            Assert.Contains("WindowGarage/title: text \"Taxi\"", player.Screen());
            player.Execute("tap btnClose");
            Assert.Equal(Page.Base, CurrentPage);
            // After closing, the vehicle's modelParent holds car.0(Clone) as its first child, the
            // model of the car selected again.
            Assert.Equal("car.0(Clone)", Vehicle.transform.Find("modelParent").GetChild(0).name);
        }

        [Fact]
        public void NearMissPaysATenthOfTheStageRewardForEachTrafficCarPassedClose()
        {
            var player = Start();
            player.Execute("tap start");
            // Six seconds of hold pass at least two traffic cars closely. Each near miss pays 10,
            // a tenth of stage 1's reward of 100, and money started at 0. So money equals 10 times
            // the count, for example 2 near misses give 20.
            player.Execute("hold 6");
            var screen = player.Screen();
            var nearMisses = StaticType.GameManager.Instance<GameControllerTraffic>().NearMisses;
            Assert.True(nearMisses >= 2);
            Assert.Contains($"near misses: {nearMisses}", screen);
            Assert.Equal(10 * nearMisses, Money);
            Assert.Contains("PanelMain/nearMiss/value: text \"+10\"", screen);
            Assert.Contains("PanelMain/nearMiss/caption: text \"Near miss!\"", screen);
        }

        [Fact]
        public void ReviveIsOfferedOnlyPastHalfTheWay()
        {
            var player = Start();
            var ui = StaticType.UI.Instance<IUI>();
            // The third argument is the part of the way completed: 0.5 is shown as 50%, which
            // gives no revive button, only the tap text.
            ui.Reaction(Message.RequestPage, Page.Fail, 0.5f);
            player.Execute("wait 1");
            var screen = player.Screen();
            Assert.Contains("WindowFail/completedText: text \"Completed 50%\"", screen);
            Assert.DoesNotContain("reviveButton", screen);
            Assert.Contains("WindowFail/tapText", screen);

            // The page goes back to Base first so that the second fail request opens the window
            // again. At 0.51, shown as 51%, the revive button appears.
            ui.Reaction(Message.RequestPage, Page.Base);
            ui.Reaction(Message.RequestPage, Page.Fail, 0.51f);
            player.Execute("wait 0.5");
            screen = player.Screen();
            Assert.Contains("WindowFail/completedText: text \"Completed 51%\"", screen);
            Assert.Contains("WindowFail/reviveParent/reviveButton: button", screen);
            // Five more seconds end the offer, and the revive button leaves the dump.
            player.Execute("wait 5"); // the offer lasts its time
            Assert.DoesNotContain("reviveButton", player.Screen());
        }
    }
}
