using System;
using System.IO;
using CyreLor;
using CyreLor.ROADRESQUE;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // Road Rescue from its start, through the player's commands (job R1). No drive is in the first commit: the test
    // requests the end of the level as the unit's end of move would.
    public class RoadRescueTests
    {
        public RoadRescueTests()
        {
            // A new temporary data folder for each test instance is why the best points and the
            // stars read 0 on the first screen.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// This is read at each use, so it gives the page after the last command.
        /// </summary>
        private static Page Page => StaticType.UI.Instance<IUI>().CurrentPage;

        [Fact]
        public void R1_TheMainMenuStartsTheBuiltLevelWithTheUnitPlacedAndTheEndGameAndSettingsShowTheirValues()
        {
            var player = new Player();
            player.Start(StartRoadResque.Create);
            player.Execute("wait 1");
            var screen = player.Screen();
            Assert.Contains("PanelStates/bestPointsPlace/bestPoints: text \"0\"", screen);
            Assert.DoesNotContain("curPoints", screen);
            Assert.Contains("PanelStates/starsCaption: text \"0\"", screen);
            Assert.Contains("PanelStates/levelCaption: text \"1\"", screen);
            Assert.Contains("WindowMainMenu/gameStart: button", screen);
            Assert.Contains("level stages.0: block.5m x5, block.road x5", screen);
            Assert.Contains("passenger at stages.0(Clone)/Blocks/block.start/passenger", screen);
            Assert.Contains("[Player] at (0.00, 0.05, -3.00)", screen); // on the start block's top, below its spawn

            player.Execute("tap settingsButton");
            screen = player.Screen();
            // The id is matched by pattern because its digits are not fixed from run to run.
            Assert.Matches("WindowSettings/userIdText: text \"ID: Player_[0-9.]+\"", screen);
            Assert.Contains("WindowSettings/appVersionText: text \"Version: 1.0\"", screen);
            player.Execute("tap btnClose");

            player.Execute("tap gameStart");
            Assert.Equal(Page.GameMode, Page);
            screen = player.Screen();
            Assert.DoesNotContain("WindowMainMenu", screen);
            Assert.Contains("PanelStates/curPointsPlace/curPoints: text \"0\"", screen);

            // This sends the fail request straight to the UI with a value of 0. The three-second
            // wait lets the end game window open before its texts are read.
            StaticType.UI.Reaction(Message.RequestPage, Page.Fail, 0f);
            player.Execute("wait 3");
            screen = player.Screen();
            Assert.Contains("WindowEndGame/curPoints: text \"0\"", screen);
            Assert.Contains("WindowEndGame/bestPoints: text \"0\"", screen);
            Assert.Contains("WindowEndGame/reviveTimeText: text \"6\"", screen);
            Assert.DoesNotContain("reviveButtonPlacer", screen);

            // After the menu tap and a frame's wait, the unit stands at (0.00, 0.05, -3.00) again,
            // the same place as on the first screen.
            player.Execute("tap btnMenu");
            player.Execute("wait 1");
            screen = player.Screen();
            Assert.Contains("WindowMainMenu/gameStart: button", screen);
            Assert.Contains("[Player] at (0.00, 0.05, -3.00)", screen);
        }
    }
}
