using System;
using System.IO;
using CyreLor;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // Roll & Splat from its start, through the player's commands (jobs S1–S5 of splat).
    public class SplatTests
    {
        public SplatTests()
        {
            // Each test starts from a new data folder, so the first screen shows Level 1 and the
            // remove-ads purchase count is 0.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        private static Player Start()
        {
            var player = new Player();
            player.Start(StartSplat.Create);
            player.Execute("wait 1");
            return player;
        }

        // The play button, then the swipes, then the frames the last roll and the result take.
        private static void Play(Player player, params string[] swipes)
        {
            player.Execute("tap btnPlay");
            foreach (var swipe in swipes)
                player.Execute("swipe " + swipe);
            // The two seconds cover the last roll and the switch to the result page. In S2 the
            // Result page is only checked after such a wait.
            player.Execute("wait 2");
        }

        // The solutions of the three levels (stages.0 again comes fourth: the levels cycle from startCycle 0).
        private static readonly string[] Level1 = { "right", "down" };
        private static readonly string[] Level2 = { "right", "down", "left", "up" };
        private static readonly string[] Level3 = { "right", "down", "left" };

        /// <summary>
        /// Current is the zero-based index of the level to play: 0 for level 1, then 1 after the
        /// first win.
        /// </summary>
        private static DataLevels Levels => ReferenceType.Scenes.GetDatas<DataLevels>();
        private static Page Page => StaticType.UI.Instance<IUI>().CurrentPage;

        [Fact]
        public void S1_MainMenuShowsTheLevelAndRemoveAdsWhileNotBoughtAndASecondStartKeepsIt()
        {
            var player = Start();
            var screen = player.Screen();
            Assert.Contains("WindowMain/textLevel: text \"Level 1\"", screen);
            Assert.Contains("WindowMain/btnNoAdds: button", screen);
            Assert.DoesNotContain("btnChest", screen);

            player.Execute("tap btnNoAdds");
            Assert.Contains("WindowNoAds/buttonCaption: text \"$2.99\"", player.Screen());
            player.Execute("tap buyButton"); // unpaid
            Assert.Equal(Page.Base, Page);
            Assert.Contains("WindowMain/btnNoAdds: button", player.Screen());
            Assert.Equal(0, ReferenceType.Purchases.GetData<DataPurchase>("cyronor.rollandsplat.removeads").Count);

            Play(player, Level1);
            player.Execute("tap buttonNext");
            // The second start reads the progress saved by the first win, so the main menu shows
            // Level 2 with the stages.1 field.
            player = Start();
            Assert.Contains("WindowMain/textLevel: text \"Level 2\"", player.Screen());
            Assert.Contains("field stages.1:", player.Screen());
        }

        [Fact]
        public void RemoveAdsBoughtHidesItsButton()
        {
            var player = Start();
            player.Execute("tap btnNoAdds");
            // This static switch is set only around the one tap and reset in finally. Otherwise
            // later tests' purchases would be answered as paid.
            StoreStandIn.AnswerPaid = true;
            try
            {
                player.Execute("tap buyButton");
            }
            finally
            {
                StoreStandIn.AnswerPaid = false;
            }
            Assert.Equal(1, ReferenceType.Purchases.GetData<DataPurchase>("cyronor.rollandsplat.removeads").Count);
            Assert.DoesNotContain("btnNoAdds", player.Screen());
        }

        [Fact]
        public void S2_SwipesRollTheBallOnlyInPlayAndPaintingEveryCellEndsTheLevel()
        {
            var player = Start();
            player.Execute("swipe right"); // the main menu: input is off
            Assert.Contains("field stages.0:\n  O..\n    .\n    .\nmoves: 0", player.Screen());

            player.Execute("tap btnPlay");
            Assert.Equal(Page.GameMode, Page);
            player.Execute("swipe right");
            // One right swipe rolls the ball to the end of the top row and paints the two cells it
            // left, so moves reads 1.
            Assert.Contains("field stages.0:\n  ##O\n    .\n    .\nmoves: 1", player.Screen());
            player.Execute("wait 2");
            Assert.Equal(Page.GameMode, Page); // cells left: the level goes on

            player.Execute("swipe down");
            player.Execute("wait 2");
            Assert.Equal(Page.Result, Page);
            // stages.0 is a row of three and a column of two under its last cell. The down swipe
            // paints the column, so no cell is left, item 0 is marked completed and Current moves
            // to 1.
            Assert.Contains("field stages.0:\n  ###\n    #\n    O\nmoves: 2", player.Screen());
            Assert.True(((DataLevel)Levels.Items[0]).Completed);
            Assert.Equal(1, Levels.Current);
        }

        [Fact]
        public void S3_SkipForAnAdOnlyAfterItsFifteenSeconds()
        {
            var player = Start();
            player.Execute("tap btnPlay");
            player.Execute("wait 10");
            // After 10 seconds the skip button is still disabled, and tapping it changes nothing
            // over the next 3 seconds.
            Assert.Contains("WindowGameMode/buttonSkip: button (disabled)", player.Screen());
            player.Execute("tap buttonSkip");
            player.Execute("wait 3");
            Assert.Equal(Page.GameMode, Page);

            player.Execute("wait 6");
            // By now 10 + 3 + 6 = 19 seconds have passed, beyond the fifteen, so the button is
            // enabled.
            Assert.Contains("WindowGameMode/buttonSkip: button", player.Screen());
            Assert.DoesNotContain("buttonSkip: button (disabled)", player.Screen());
            player.Execute("tap buttonSkip");
            player.Execute("wait 1");
            Assert.Equal(Page.GameMode, Page); // the ad is still playing
            player.Execute("wait 3");
            Assert.Equal(Page.Result, Page);
            // The skipped level counts as passed: the result page shows and Current becomes 1
            // without the field being painted.
            Assert.Equal(1, Levels.Current);

            player.Execute("tap buttonNext");
            player.Execute("tap btnPlay"); // the next level waits its fifteen seconds again
            Assert.Contains("WindowGameMode/buttonSkip: button (disabled)", player.Screen());
        }

        [Fact]
        public void S4_ResultShowsMovesAndTimeThenNextLevel()
        {
            var player = Start();
            player.Execute("tap btnPlay");
            // Moving StartTime back by 65 seconds makes the elapsed time 65 s, shown as 01:05 in
            // the game panel and on the result.
            Levels.CurrentLevel.StartTime -= 65; // a minute and five seconds in the level
            player.Execute("swipe right");
            Assert.Contains("time: 01:05", player.Screen());
            player.Execute("swipe down");
            player.Execute("wait 2");
            var screen = player.Screen();
            Assert.Contains("WindowResult/title1: text \"Level 1\"", screen);
            Assert.Contains("WindowResult/valueMoves: text \"2\"", screen);
            Assert.Contains("WindowResult/valueTime: text \"01:05\"", screen);

            player.Execute("tap buttonNext");
            screen = player.Screen();
            Assert.Equal(Page.Base, Page);
            Assert.Contains("WindowMain/textLevel: text \"Level 2\"", screen);
            // stages.1 is a ring of eight cells round a gap in the centre, with the ball at the
            // top-left.
            Assert.Contains("field stages.1:\n  O..\n  . .\n  ...\nmoves: 0", screen);
        }

        [Fact]
        public void S5_ALevelChosenInWindowLevelsLoads()
        {
            var player = Start();
            Play(player, Level1);
            player.Execute("tap buttonNext");
            player.Execute("tap btnSelect");
            var screen = player.Screen();
            Assert.Equal(Page.Inventory, Page);
            // Each ItemLevel is dumped as its text line followed by its toggle line. Each
            // assertion therefore pairs a level number with the state of the toggle listed right
            // after it.
            Assert.Contains("ItemLevel(Clone)/text: text \"1\"\nUIMain/Base(Clone)/WindowLevels/itemsParent/ItemLevel(Clone)/toggle: toggle on", screen);
            Assert.Contains("ItemLevel(Clone)/text: text \"3\"\nUIMain/Base(Clone)/WindowLevels/itemsParent/ItemLevel(Clone)/toggle: toggle off", screen);

            player.Execute("tap ItemLevel(Clone)/button"); // level 1
            player.Execute("wait 1");
            screen = player.Screen();
            Assert.Equal(Page.Base, Page);
            Assert.Contains("WindowMain/textLevel: text \"Level 1\"", screen);
            Assert.Contains("field stages.0:\n  O..", screen);
        }

        [Fact]
        public void RollGoesToTheEndOfTheCellsAndPaintsWhatItPasses()
        {
            var player = Start();
            Play(player, Level1);
            player.Execute("tap buttonNext");
            player.Execute("tap btnPlay");
            player.Execute("swipe up"); // no cell that way: no move
            player.Execute("swipe right");
            player.Execute("swipe right"); // at the end already
            Assert.Contains("field stages.1:\n  ##O\n  . .\n  ...\nmoves: 1", player.Screen());
            // On stages.1, up and the second right change nothing. Right, down and left take the
            // ball round to the bottom-left, so moves is 3 with only the left middle cell
            // unpainted. Rolling right and back left over painted cells adds moves but no paint,
            // and up then paints the last cell, so the total is six moves.
            player.Execute("swipe down");
            player.Execute("swipe left");
            player.Execute("wait 2");
            Assert.Contains("field stages.1:\n  ###\n  . #\n  O##\nmoves: 3", player.Screen());
            Assert.Equal(Page.GameMode, Page); // one cell left
            player.Execute("swipe right"); // over painted cells: still one left
            player.Execute("wait 2");
            Assert.Equal(Page.GameMode, Page);
            player.Execute("swipe left");
            player.Execute("swipe up");
            player.Execute("wait 2");
            Assert.Equal(Page.Result, Page);
            Assert.Contains("WindowResult/valueMoves: text \"6\"", player.Screen());
        }

        [Fact]
        public void PastTheLastLevelTheLevelsCycleAndTheResultShowsTheLevelPlayed()
        {
            var player = Start();
            // Three wins and three nexts bring Current to 3, which loads stages.0 again. The
            // result then counts it as Level 4.
            foreach (var level in new[] { Level1, Level2, Level3 })
            {
                Play(player, level);
                player.Execute("tap buttonNext");
            }
            Assert.Contains("field stages.0:", player.Screen());
            player.Execute("tap btnPlay");
            // Moving StartTime back by 7 seconds gives 00:07 on the result.
            Levels.CurrentLevel.StartTime -= 7;
            foreach (var swipe in Level1)
                player.Execute("swipe " + swipe);
            player.Execute("wait 2");
            var screen = player.Screen();
            Assert.Contains("WindowResult/title1: text \"Level 4\"", screen);
            Assert.Contains("WindowResult/valueTime: text \"00:07\"", screen);
            player.Execute("tap buttonNext");
            // The cycle goes on: after level 4, the next tap loads stages.1.
            Assert.Contains("field stages.1:", player.Screen());
        }

        [Fact]
        public void AfterLevelFiveEveryThirdNextShowsAnAdThenTheNoAdsOfferOnceADay()
        {
            var player = Start();
            Levels.Current = 6; // level 7 is stages.0 again, the one loaded
            // The close counter is set to 1, so the next close is the second (no ad). The one
            // after it is the third (an ad). Setting it to 5 later makes the next close the sixth,
            // again a multiple of three. Current 6 puts the player past level five, where this
            // rule applies.
            ReferenceType.Resources.GetData<DataResource>("resources.resultCloseCount").Set(1);
            Play(player, Level1);
            player.Execute("tap buttonNext"); // the second close: no ad
            player.Execute("wait 3");
            Assert.Equal(Page.Base, Page);

            Play(player, Level2);
            player.Execute("tap buttonNext"); // the third: an ad, then the offer
            player.Execute("wait 3");
            Assert.Equal(Page.NoAds, Page);
            player.Execute("tap WindowNoAds/btnClose");
            // Closing the offer stores today's day of the year in lastAdsShowData. That stored day
            // is why the sixth close shows the ad but not the offer.
            Assert.Equal(DateTime.Now.DayOfYear, ReferenceType.Longs.GetData<DataLong>("longs.time.lastAdsShowData").Value);

            ReferenceType.Resources.GetData<DataResource>("resources.resultCloseCount").Set(5);
            Play(player, Level3);
            player.Execute("tap buttonNext"); // the sixth: an ad, but the offer was shown today
            player.Execute("wait 3");
            Assert.Equal(Page.Base, Page);
        }
    }
}
