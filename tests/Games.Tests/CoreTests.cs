/*
 * Checks the data model on a started game: a resource price, a time requirement, profile saving, a
 * quest's states and a time bonus. Each test saves under its own folder. Most tests go through
 * Start, which resets the loop, instantiates a scene prefab and runs one frame. Payer and Gold
 * look up their data afresh on each use, so they follow a restarted scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyreLor;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    // The framework's data model on a profile and references container built from a prefab, as a game's scene holds them.
    public class CoreTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test saves under its own empty folder
        /// in the temp directory.
        /// </summary>
        public CoreTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
            Resources.Roots = new List<string> { Path.Combine(AppContext.BaseDirectory, "Data", "Core") };
        }

        /// <summary>
        /// Reset comes before the instance so the scene starts on a fresh loop, and the one Frame
        /// lets its components start.
        /// </summary>
        private static void Start(string scene = "Core")
        {
            PlayerLoop.Reset();
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>(scene));
            PlayerLoop.Frame();
        }

        private static IPayer Payer => StaticType.ProfileCommon.Instance<IPayer>();

        private static DataResource Gold => ReferenceType.Resources.GetData<DataResource>("resources.gold");

        [Fact]
        public void PricePaysWhileTheResourceLastsThenRefuses()
        {
            Start();
            var price = new ReferencePriceResource(new Dictionary<string, object>
            {
                ["resourceType"] = (long)ReferenceType.Resources, ["resourceId"] = "resources.gold", ["amount"] = 60.0, ["category"] = "shop"
            });

            // Gold starts at 100 here: paying 60 leaves 40, and the second 60 is refused with
            // nothing taken.
            Assert.True(price.Pay(Payer));
            Assert.Equal(40, Gold.Value);
            Assert.False(price.Pay(Payer));
            Assert.Equal(40, Gold.Value);
        }

        [Fact]
        public void TimeRequirementWaitsItsPeriodFromTheLastUpdate()
        {
            Start();
            var daily = new RequirementTimeResource(new Dictionary<string, object>
            {
                ["resourceId"] = "resources.time.daily", ["seconds"] = 86400L
            });

            // Before any Update the requirement passes. After it, Left counts down from 86400
            // seconds, with ten seconds of slack. Moving the stored time back one second more than
            // the period makes it pass again.
            Assert.True(daily.Check(Payer));
            daily.Update(Payer);
            Assert.False(daily.Check(Payer));
            Assert.InRange(daily.Left, 86390, 86400);

            var time = ReferenceType.Resources.GetData<DataResource>("resources.time.daily");
            time.Set(time.Value - 86401);
            Assert.True(daily.Check(Payer));
        }

        [Fact]
        public void ProfileIsSavedAndLoadedBack()
        {
            Start();
            // The Frame after the change lets the profile be saved, and the second Start in the
            // same folder loads 100 + 25.
            Gold.Increment(25);
            PlayerLoop.Frame();

            Start();
            Assert.Equal(125, Gold.Value);
        }

        [Fact]
        public void QuestGoesFromStartedToCompletedToCollected()
        {
            Start("Crowd");
            var quest = ReferenceType.Quests.GetData<DataQuest>("quests.kills");
            Assert.Equal(QuestState.Started, quest.State);

            // Three kills complete the quest, and collecting it leaves gold at 10 in this scene.
            ReferenceType.Longs.GetData<DataLong>("longs.kills").Increment(3);
            Assert.Equal(QuestState.Completed, quest.State);

            quest.Collect(Payer);
            Assert.Equal(QuestState.Collected, quest.State);
            Assert.Equal(10, Gold.Value);
        }

        [Fact]
        public void TimeBonusGivesItsBonusWhileActiveThenExpires()
        {
            new UnityStandIn.Player().Start(CyreLor.FARM.StartFarm.Create);
            var rain = ReferenceType.TimeBonuses.GetData<DataTimeBonus>("timeBonuses.rain");
            Assert.Equal(0, rain.GetBonus(SettingName.Earning));

            // Rain lasts 300 seconds, so Left falls between 290 and 300. Moving EndTS 301 seconds
            // back puts the end in the past, and the bonus drops to 0.
            rain.Activate();
            Assert.Equal(1, rain.GetBonus(SettingName.Earning));
            Assert.InRange(rain.Left.current, 290, 300);

            rain.EndTS -= 301;
            Assert.Equal(0, rain.GetBonus(SettingName.Earning));
        }
    }
}
