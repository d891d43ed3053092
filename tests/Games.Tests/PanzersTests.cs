using System;
using System.IO;
using CyreLor;
using CyreLor.PANZERS;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // Panzers from its start (job P1).
    public class PanzersTests
    {
        public PanzersTests()
        {
            // Each test instance gets a new temporary data folder, so profiles saved by other
            // tests are not loaded here.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void P1_TheLoadingScreenGivesWayToBaseThenToLoginOnEveryStart()
        {
            // Both starts share this folder.
            for (var start = 0; start < 2; start++) // the second start loads the profile the first saved
            {
                var player = new Player();
                player.Start(StartPanzers.Create);
                player.Execute("wait 1");
                Assert.Equal("UIMain/Base(Clone)/WindowLogin/title: text \"Login\"", player.Screen());
                Assert.Equal(Page.Login, StaticType.UI.Instance<IUI>().CurrentPage);
            }
        }
    }
}
