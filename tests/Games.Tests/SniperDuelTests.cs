using System;
using System.IO;
using System.Linq;
using CyreLor;
using CyreLor.SNIPERDUEL;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // Sniper Duel from its start, through the player's commands (jobs P1 and D1).
    public class SniperDuelTests
    {
        public SniperDuelTests()
        {
            // The folder is set once per test instance and both starts in D1 share it, which is
            // what lets the chosen weapon survive the second start.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        private static Player Start()
        {
            var player = new Player();
            player.Start(StartSniperDuel.Create);
            player.Execute("wait 1");
            return player;
        }

        // The weapons' toggles, in the list's order: "on off off".
        private static string Weapons(Player player) =>
            string.Join(" ", player.Screen().Split('\n').Where(l => l.Contains("/toggle:")).Select(l => l.Split(' ').Last()));

        [Fact]
        public void P1_TheLoadingScreenGivesWayToBaseThenToLoginWhereTheRoomIsCreated()
        {
            var player = Start();
            var screen = player.Screen().Split('\n');
            // Only the first two dump lines are compared, so the login title must come before its
            // button.
            Assert.Equal(new[] { "UIMain/Base(Clone)/WindowLogin/title: text \"Login\"", "UIMain/Base(Clone)/WindowLogin/btnLogin: button" }, screen.Take(2));
            Assert.Equal(Page.Login, StaticType.UI.Instance<IUI>().CurrentPage);
            // The connector already counts five players while the login page is shown.
            Assert.Equal(5, StaticType.Connector.Instance<IConnector>().PlayersCount);
        }

        [Fact]
        public void D1_TheChosenWeaponStaysChosenAndBotsWithRandomWeaponsFillTheRoom()
        {
            var player = Start();
            player.Execute("tap btnLogin");
            var screen = player.Screen();
            Assert.Contains("WindowWeapons/root/ItemWeaponShop(Clone)/title: text \"Sniper rifle\"", screen);
            Assert.Equal("on off off", Weapons(player));

            // The "#2" suffix taps the second toggle of that name. Afterwards the second toggle is
            // on and the stored current weapon's id is weapons.rifle.
            player.Execute("tap toggle#2");
            Assert.Equal("off on off", Weapons(player));
            Assert.Equal("weapons.rifle", ReferenceType.Weapons.GetDatas<DataWeapons>().Current.Id);

            // The room: five bots, each with a weapon of the list, its AI set and the objects only a player's own see off.
            var bots = screen.Split('\n').Where(l => l.StartsWith("bot_")).ToArray();
            Assert.Equal(5, bots.Length);
            Assert.All(bots, b => Assert.Matches(@"^bot_\d: weapons\.(sniper|rifle|pistol)$", b));
            // The weapon is the text after the space. At least two bots must hold different
            // weapons.
            Assert.True(bots.Select(b => b.Split(' ')[1]).Distinct().Count() > 1);
            // The Room's keys are the bots' game objects, so each is checked through its
            // controller's AI and its child named camera.
            foreach (var bot in StaticType.Connector.Instance<Connector>().Room.Select(p => p.Key))
            {
                Assert.IsType<CyreLor.BOTS.AISniperDuel>(bot.GetComponent<IUnitController>().AI);
                Assert.False(bot.transform.Find("camera").gameObject.activeSelf);
            }

            player = Start();
            player.Execute("tap btnLogin");
            Assert.Equal("off on off", Weapons(player));
        }
    }
}
