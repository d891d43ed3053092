using System;
using System.IO;
using System.Linq;
using CyreLor;
using CyreLor.CROWD;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // City Gangs from its start, through the player's commands (jobs C1–C10 of the crowd).
    public class CrowdTests
    {
        public CrowdTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        private static Player Start()
        {
            var player = new Player();
            player.Start(StartCrowd.Create);
            player.Execute("wait 1");
            return player;
        }

        // The lobby after a first start: the day's bonus claimed.
        private static Player Lobby()
        {
            var player = Start();
            player.Execute("tap buttonGet");
            player.Execute("wait 1");
            return player;
        }

        private static DataResource Resource(string id) => ReferenceType.Resources.GetData<DataResource>(id);

        private static T Unit<T>(string id) where T : Data => ReferenceType.Units.GetData<T>(id);

        [Fact]
        public void C1_LobbyShowsTheMainMenuWithTheCrowdOfTheCurrentSkinAndKeepsTheSave()
        {
            var player = Lobby();
            var screen = player.Screen();
            Assert.Contains("WindowMainMenu/btnPlay: button", screen);
            Assert.Contains("WindowMainMenu/btnSkins: button", screen);
            Assert.Contains("WindowMainMenu/freeAds/btnNoAds: button", screen);
            Assert.DoesNotContain("WindowMainMenu/offer", screen);
            Assert.Contains("lobby crowd: units.gangster x5, nick Player_", screen);

            player.Execute("wait 0.1");
            player = Start();
            screen = player.Screen();
            Assert.DoesNotContain("WindowDailyBonus", screen);
            Assert.Contains("WindowMainMenu/btnPlay: button", screen);
            Assert.Equal(20, Resource("resources.gold").Value);
        }

        [Fact]
        public void C6_SkinsArePreviewedBoughtWithGoldAskedForMoneyUnpaidUnlockedByTheirQuestAndSelected()
        {
            var player = Lobby();
            player.Execute("tap btnSkins");
            player.Execute("tap ItemObject(Clone)#2");
            var screen = player.Screen();
            Assert.Contains("WindowSkins/skinNameText: text \"unit_ninja\"", screen);
            Assert.Contains("WindowSkins/buttons/buy/btnBuy: button (disabled)", screen);
            Assert.Contains("lobby crowd: units.ninja x5", screen);

            Resource("resources.gold").Increment(300);
            player.Execute("tap ItemObject(Clone)#2");
            player.Execute("tap btnBuy");
            Assert.Equal(20, Resource("resources.gold").Value);
            Assert.True(Unit<DataUnitCrowd>("units.ninja").IsCurrent);

            player.Execute("tap ItemObject(Clone)#4");
            screen = player.Screen();
            Assert.Contains("WindowSkins/skinNameText: text \"unit_ironman\"", screen);
            Assert.Contains("WindowSkins/buttons/unlockNow/cost: text \"$4.99\"", screen);
            player.Execute("tap btnBuyMoney");
            Assert.Equal(0, ReferenceType.Purchases.GetData<DataPurchase>("zalrarel.citygangs.offers.ironman").Count);
            Assert.False(Unit<DataUnitCrowd>("units.ironman").Available(StaticType.ProfileCommon.Instance<IPayer>()));

            player.Execute("tap ItemObject(Clone)#3");
            Assert.Contains("unavailable/progressText: text \"0/3\"", player.Screen());
            ReferenceType.Longs.GetData<DataLong>("longs.statuette.police").Increment(3);
            player.Execute("tap closeButton");
            player.Execute("wait 1");
            Assert.Contains("WindowSkinUnlocked/skinName: text \"unit_ninja\"", player.Screen());
            player.Execute("tap WindowSkinUnlocked/btnOk");
            player.Execute("wait 1");
            Assert.Contains("WindowSkinUnlocked/skinName: text \"unit_police\"", player.Screen());
            player.Execute("tap WindowSkinUnlocked/btnOk");

            player.Execute("tap btnSkins");
            player.Execute("tap ItemObject(Clone)#3");
            Assert.Contains("WindowSkins/skinNameText: text \"unit_police\"", player.Screen());
            player.Execute("tap toggleSelect");
            player.Execute("tap closeButton");
            Assert.True(Unit<DataUnitCrowd>("units.police").IsCurrent);
            Assert.Contains("lobby crowd: units.police x5", player.Screen());
        }

        [Fact]
        public void C9_TheVipOfferAfterFiveRoundsAndRemoveAdsAreAskedForMoneyUnpaid()
        {
            var player = Lobby();
            ReferenceType.Longs.GetData<DataLong>("longs.sessions").Set(5);
            player.Execute("tap btnPlay");
            player.Execute("wait 1");
            player.Execute("tap btnExit");
            player.Execute("tap btnLeave");
            player.Execute("wait 1");
            Assert.Contains("WindowMainMenu/offer/timeLeft: text \"23:59:5", player.Screen());

            player.Execute("tap btnOffer");
            Assert.Contains("WindowVIP/buttonCaption: text \"$4.99\"", player.Screen());
            player.Execute("tap WindowVIP/buyButton");
            var vip = ReferenceType.Purchases.GetData<DataPurchase>("zalrarel.citygangs.offers.ironman");
            Assert.Equal(0, vip.Count);
            Assert.Equal(0, ReferenceType.Longs.GetData<DataLong>("longs.peoples.bonus").Value);
            Assert.Contains("WindowMainMenu/offer/btnOffer: button", player.Screen());

            player.Execute("tap btnNoAds");
            player.Execute("tap WindowRemoveAds/buyButton");
            Assert.Equal(0, ReferenceType.Purchases.GetData<DataPurchase>("zalrarel.citygangs.removeads").Count);
            Assert.Contains("WindowMainMenu/freeAds/btnNoAds: button", player.Screen());
        }

        [Fact]
        public void C10_SettingsNicknameRateUsLeavingARoundAndQuitting()
        {
            var player = Lobby();
            player.Execute("tap btnSettings");
            player.Execute("tap sound");
            Assert.Contains("WindowSettings/soundSwitcherText: text \"caption_sound_off\"", player.Screen());
            Assert.False(ReferenceType.Bools.GetData<DataBool>("bools.settings.sound").Value);
            player.Execute("tap btnRateUs");
            player.Execute("tap star5");
            player.Execute("tap WindowRateUs/btnOk");
            Assert.True(ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Value);
            Assert.NotNull(Application.OpenedURL);

            player.Execute("tap editUserNicknameButton");
            player.Execute("type input Rocky");
            player.Execute("tap continueButton");
            Assert.Contains("lobby crowd: units.gangster x5, nick Rocky", player.Screen());

            player.Execute("tap btnPlay");
            player.Execute("wait 1");
            player.Execute("tap btnExit");
            player.Execute("tap btnLeave");
            player.Execute("wait 1");
            Assert.Contains("WindowMainMenu/btnPlay: button", player.Screen());
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayerCrowd>());

            player.Execute("tap btnExit");
            player.Execute("tap btnCancel");
            Assert.Contains("WindowMainMenu/btnPlay: button", player.Screen());
            player.Execute("tap btnExit");
            player.Execute("tap WindowExit/btnExit");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void C8_TheDailyBonusPaysTheDayOnceADay()
        {
            var player = Start();
            Assert.Contains("WindowDailyBonus/text: text \"0/7\"", player.Screen());
            player.Execute("tap buttonGet");
            player.Execute("wait 1");
            Assert.Equal(20, Resource("resources.gold").Value);
            Assert.DoesNotContain("WindowDailyBonus", player.Screen());

            player = Start();
            Assert.DoesNotContain("WindowDailyBonus", player.Screen());

            Resource("resources.time.daily").Increment(-86401);
            player.Execute("wait 0.1");
            player = Start();
            Assert.Contains("WindowDailyBonus/text: text \"1/7\"", player.Screen());
            player.Execute("tap buttonGet");
            player.Execute("wait 1");
            Assert.Equal(60, Resource("resources.gold").Value);
        }
    }
}
