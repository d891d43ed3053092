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
        public FarmTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        private static Player Start()
        {
            var player = new Player();
            player.Start(StartFarm.Create);
            player.Execute("wait 1");
            return player;
        }

        private static DataResource Resource(string id) => ReferenceType.Resources.GetData<DataResource>(id);

        [Fact]
        public void F1_StartAsksPrivacyOnceThenShowsTheGardenAndKeepsTheSave()
        {
            var player = Start();
            Assert.Contains("WindowPrivacyPolicy", player.Screen());

            player.Execute("tap btnAgree");
            player.Execute("wait 1");
            player.Execute("tap WindowDaily/btnClose");
            player.Execute("wait 1");
            var screen = player.Screen();
            for (var i = 0; i < 9; i++)
                Assert.Contains($"WindowGarden/slotsParent/Slot_{i}", screen);
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Equal(9, ReferenceType.Slots.GetDatas<DataSlotsFarm>().Items.Count);
            Assert.Contains("WindowResources/goldValue: text \"100\"", screen);
            Assert.Contains("WindowResources/gemsValue", screen);
            Assert.Contains("WindowResources/seedsValue", screen);

            Resource("resources.gold").Increment(5);
            player.Execute("wait 0.1");

            player = Start();
            Assert.DoesNotContain("WindowPrivacyPolicy", player.Screen());
            Assert.Equal(Page.Base, StaticType.UI.Instance<IUI>().CurrentPage);
            Assert.Equal(105, Resource("resources.gold").Value);
        }
    }
}
