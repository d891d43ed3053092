using System;
using System.IO;
using System.Linq;
using CyreLor.BOTS;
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
        /// <summary>
        /// xUnit makes a new instance for each test, giving each its own empty save folder.
        /// </summary>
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
            // Claiming the day's bonus closes WindowDailyBonus and leaves 20 gold, as C1 and C8
            // check.
            player.Execute("tap buttonGet");
            player.Execute("wait 1");
            return player;
        }

        /// <summary>
        /// These look-ups run on each call, so after a restart they find the newly loaded data.
        /// Long gives the current value, not the object.
        /// </summary>
        private static DataResource Resource(string id) => ReferenceType.Resources.GetData<DataResource>(id);

        private static T Unit<T>(string id) where T : Data => ReferenceType.Units.GetData<T>(id);

        private static long Long(string id) => ReferenceType.Longs.GetData<DataLong>(id).Value;

        /// <summary>
        /// Me gives null when no crowd is the player's, as after leaving a round. The helpers below
        /// dereference it, so they need a round in play.
        /// </summary>
        private static PlayerCrowd Me() => UnityEngine.Object.FindObjectsOfType<PlayerCrowd>().FirstOrDefault(p => p.IsMine);

        /// <summary>
        /// Rivals leaves out both the player's crowd and the dead ones.
        /// </summary>
        private static PlayerCrowd[] Rivals() => UnityEngine.Object.FindObjectsOfType<PlayerCrowd>().Where(p => !p.IsMine && !p.IsDead).ToArray();

        /// <summary>
        /// Units are matched by their AI's Owner against the leader's PController, so a stolen unit
        /// moves to its new leader's list.
        /// </summary>
        private static ColliderInfo[] UnitsOf(PlayerCrowd leader) =>
            UnityEngine.Object.FindObjectsOfType<ColliderInfo>().Where(c => c.AI != null && c.AI.Owner == leader.GetComponent<PController>()).ToArray();

        // Puts a unit where it touches the other (from afar, so that the touch begins), then runs a few frames.
        private static void Touch(Player player, Component unit, Component other)
        {
            // Each 0.1 s wait runs frames, so the contact is seen at the far point first and only
            // then at the other's position.
            unit.transform.position = new Vector3(1000, 0, 1000);
            player.Execute("wait 0.1");
            unit.transform.position = other.transform.position;
            player.Execute("wait 0.1");
        }

        // A round from the lobby: the play button, then the first seconds.
        private static Player Round()
        {
            var player = Lobby();
            player.Execute("tap btnPlay");
            player.Execute("wait 2");
            return player;
        }

        // Steers the leader with the arrow keys through a point: along x, then along z, a tenth of a second a key, till
        // it is there (then a little past it on z); it keeps going afterwards. Stops early when stop() or the leader dies.
        private static void Through(Player player, Vector3 point, Func<bool> stop = null)
        {
            for (var axis = 0; axis < 2; axis++)
            {
                // Left is the signed distance still to go on the current axis, read afresh each
                // step from the leader's position.
                float Left() => axis == 0 ? point.x - Me().transform.position.x : point.z - Me().transform.position.z;
                // The direction is fixed once per axis. Mathf.Sign gives 1 at exactly 0, so on z a
                // point already reached still presses UpArrow until 3 past.
                var sign = Mathf.Sign(Left());
                var key = axis == 0 ? (sign > 0 ? "RightArrow" : "LeftArrow") : (sign > 0 ? "UpArrow" : "DownArrow");
                // past is where pressing stops, measured toward the point: on x it stops 0.5
                // short, and on z it goes 3 beyond. For example, with 10 to go on z it presses
                // UpArrow until the leader is 3 past the point's z.
                var past = axis == 0 ? 0.5f : -3f;
                // At most 300 presses, 30 seconds of keys, per axis. stop, the leader's death or
                // reaching past ends it sooner.
                for (var i = 0; i < 300 && sign * Left() > past && (stop == null || !stop()) && !Me().IsDead; i++)
                    player.Execute($"key {key} 0.1");
            }
        }

        // Takes the nearest bonus, count times: through it, and back again while someone's touch keeps it from being taken.
        private static void TakeBonuses(Player player, int count, Func<bool> stop = null)
        {
            for (var i = 0; i < count && !Me().IsDead; i++)
            {
                // The nearest bonus is chosen from where the leader stands now, once per count.
                var bonus = StaticType.GameManager.Instance<IGameManager>().GetNearBonus(Me().transform.position);
                // Up to five passes through the same bonus. Once destroyed it reads as null, as
                // Unity's == gives, which ends both the passes and the current Through.
                for (var pass = 0; pass < 5 && bonus != null && (stop == null || !stop()); pass++)
                    Through(player, bonus.transform.position, () => bonus == null || stop != null && stop());
            }
        }

        // Chases the nearest rival crowd that the condition picks, a key a tenth of a second toward it, until done.
        private static void Hunt(Player player, Func<PlayerCrowd, bool> prey, Func<bool> done)
        {
            // At most 400 steps. Rivals under a shield are skipped, and when none fits, it waits
            // half a second, letting shields run out or counts change.
            for (var i = 0; i < 400 && !done() && !Me().IsDead; i++)
            {
                var rival = UnityEngine.Object.FindObjectsOfType<PlayerCrowd>().Where(p => !p.IsMine && !p.IsDead && !p.Shield && prey(p))
                    .OrderBy(p => Vector3.Distance(p.transform.position, Me().transform.position)).FirstOrDefault();
                if (rival == null)
                {
                    player.Execute("wait 0.5");
                    continue;
                }
                var d = rival.transform.position - Me().transform.position;
                // The key follows the larger of the two gaps: with d = (3, 0, -5) the z gap wins,
                // and d.z < 0 gives DownArrow.
                player.Execute($"key {(Mathf.Abs(d.x) > Mathf.Abs(d.z) ? (d.x > 0 ? "RightArrow" : "LeftArrow") : (d.z > 0 ? "UpArrow" : "DownArrow"))} 0.1");
            }
        }

        [Fact]
        public void C1_LobbyShowsTheMainMenuWithTheCrowdOfTheCurrentSkinAndKeepsTheSave()
        {
            var player = Lobby();
            var screen = player.Screen();
            Assert.Contains("WindowMainMenu/btnPlay: button", screen);
            Assert.Contains("WindowMainMenu/btnSkins: button", screen);
            Assert.Contains("WindowMainMenu/freeAds/btnNoAds: button", screen);
            // The offer stays hidden in a first session; C9 brings it after five.
            Assert.DoesNotContain("WindowMainMenu/offer", screen);
            Assert.Contains("lobby crowd: units.gangster x5, nick Player_", screen);

            // A few frames run before the restart reloads the save. The menu then opens with no
            // daily window and the 20 gold kept.
            player.Execute("wait 0.1");
            player = Start();
            screen = player.Screen();
            Assert.DoesNotContain("WindowDailyBonus", screen);
            Assert.Contains("WindowMainMenu/btnPlay: button", screen);
            Assert.Equal(20, Resource("resources.gold").Value);
        }

        [Fact]
        public void C2_ARoundUnderItsTimerRecruitsStealsAndKillsWithTheTopAndTheTimeInformer()
        {
            var player = Round();
            var screen = player.Screen();
            // The round timer shows between 01:50 and 01:59. Ten crowds take part: the player's
            // and nine rivals.
            Assert.Contains("WindowHUD/PanelTimer/timer: text \"01:5", screen);
            Assert.Contains("crowd: 5, place ", screen);
            Assert.Contains("top 3: ", screen);
            Assert.Contains("PanelPlayers/topMembersPlacer/ItemBattleTopRating(Clone)/positionTopText: text \"#1\"", screen);
            Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<PlayerCrowd>().Length);

            // Two bonuses raise the crowd above 5. The first hunt picks smaller crowds that still
            // have units and ends at the first steal; the second picks any smaller one and ends at
            // the first kill.
            TakeBonuses(player, 2);
            Assert.True(Long("longs.recruits.session") > 0);
            Assert.True(Me().Count > 5);
            Hunt(player, p => p.Count > 1 && p.Count < Me().Count, () => Long("longs.steals.session") > 0);
            Assert.True(Long("longs.steals.session") > 0);
            Hunt(player, p => p.Count < Me().Count, () => Long("longs.kills.session") > 0);
            Assert.True(Long("longs.kills.session") > 0);
            var me = Me();
            Assert.Contains($"crowd: {me.Count}, place {me.Position}", player.Screen());

            // Waits up to 100 seconds (200 half-seconds) for the one-minute informer. Its text
            // shows \n for the line break, as Graphic.Shown writes it. It is gone three seconds
            // later, while the timer runs on under a minute.
            for (var i = 0; i < 200 && !player.Screen().Contains("WindowTimeInformer"); i++)
                player.Execute("wait 0.5");
            screen = player.Screen();
            Assert.Contains("WindowTimeInformer/informerText: text \"60\\nsec\"", screen);
            Assert.Contains("WindowHUD/PanelTimer/timer: text \"01:00\"", screen);
            player.Execute("wait 3");
            screen = player.Screen();
            Assert.DoesNotContain("WindowTimeInformer", screen);
            Assert.Contains("WindowHUD/PanelTimer/timer: text \"00:5", screen);
        }

        [Fact]
        public void C3_TheArrowPointsToTheNearestBonusAndTakingAMagnetWidensTheRecruitingForAWhile()
        {
            var player = Round();
            // The bonus's name without (Clone) gives both the arrow's sprite and the screen line.
            var nearest = StaticType.GameManager.Instance<IGameManager>().GetNearBonus(Me().transform.position).name.Replace("(Clone)", "");
            var screen = player.Screen();
            Assert.Contains($"ItemNearBonus(Clone)/image: sprite bonuses.{nearest}.icon", screen);
            Assert.Contains($"nearest bonus: {nearest} at ", screen);

            BonusMagnet magnet = null;
            // Waits up to 30 seconds for a magnet to appear.
            for (var i = 0; i < 30 && (magnet = UnityEngine.Object.FindObjectOfType<BonusMagnet>()) == null; i++)
                player.Execute("wait 1");
            var neutrals = UnityEngine.Object.FindObjectsOfType<ColliderInfo>().Where(c => c.AI != null && c.AI.Neutral && c.AI.Owner == null).ToArray();
            // Puts each free neutral on a ring of radius 6 around the magnet, spread evenly: 4
            // neutrals would stand at 0, 90, 180 and 270 degrees.
            for (var i = 0; i < neutrals.Length; i++)
                neutrals[i].transform.position = magnet.transform.position + Quaternion.Euler(0, 360f * i / neutrals.Length, 0) * new Vector3(6, 0, 0);
            Through(player, magnet.transform.position, () => magnet == null);
            Assert.True(magnet == null);
            Assert.Contains("PanelBonuses/ItemTimeBonus(Clone)magnet/icon: sprite bonuses.magnet.icon", player.Screen());
            // With the magnet, the recruiter's collider radius is 24; ten seconds later it is back
            // to 8.
            Assert.Equal(24, Me().Recruiter.Collider.radius);
            player.Execute("wait 10");
            Assert.Equal(8, Me().Recruiter.Collider.radius);
        }

        [Fact]
        public void C4_AStatuetteCountsForItsSkinAndABigCrowdSmashesACar()
        {
            var player = Round();
            // Up to ten runs through the nearest gift, until the police statuette counts once.
            for (var i = 0; i < 10 && Long("longs.statuette.police") == 0; i++)
            {
                var gift = UnityEngine.Object.FindObjectsOfType<UnitGift>().OrderBy(g => Vector3.Distance(g.transform.position, Me().transform.position)).First();
                Through(player, gift.transform.position, () => Long("longs.statuette.police") > 0);
            }
            var screen = player.Screen();
            Assert.Equal(1, Long("longs.statuette.police"));
            Assert.Contains("WindowGift/informerText: text \"1\"", screen);
            Assert.Contains("WindowHUD/PanelTimer", screen);

            // Takes bonuses until the crowd passes 20, then moves every unit onto the nearest car,
            // whose HP is below the crowd's count. One wait later the car is inactive.
            TakeBonuses(player, 6, () => Me().Count > 20);
            var car = UnityEngine.Object.FindObjectsOfType<CarCrowd>().OrderBy(c => Vector3.Distance(c.transform.position, Me().transform.position)).First();
            Assert.True(car.HP < Me().Count);
            foreach (var unit in UnitsOf(Me()))
                unit.transform.position = car.transform.position;
            player.Execute("wait 0.1");
            Assert.False(car.gameObject.activeSelf);

            // Two minutes end the round, and the taps lead back to the lobby. There the smashed
            // car is counted, and the statuette total equals the police count.
            player.Execute("wait 120");
            player.Execute("tap btnGet");
            player.Execute("tap WindowOwnKilled/btnOk");
            Assert.Equal(1, Long("longs.crash.cars"));
            Assert.Equal(Long("longs.statuette.police"), Long("longs.statuette.all"));

            player.Execute("tap btnPlay"); // a second round: the map's cars are whole again
            player.Execute("wait 2");
            // The same car object is active again in the new round.
            Assert.True(car.gameObject.activeSelf);
            TakeBonuses(player, 6, () => Me().Count > 20);
            foreach (var unit in UnitsOf(Me()))
                unit.transform.position = car.transform.position;
            player.Execute("wait 0.1");
            Assert.False(car.gameObject.activeSelf);
        }

        [Fact]
        public void C5_TheResultPaysThePlaceRewardDoubledForAnAdThenTheLobby()
        {
            var player = Round();
            TakeBonuses(player, 4);
            player.Execute("wait 120");
            var screen = player.Screen();
            Assert.Contains("WindowResult/btnDouble: button", screen);
            // Ten rows in the result's rating, one per crowd.
            Assert.Equal(10, System.Text.RegularExpressions.Regex.Matches(screen, "ItemTopRating\\(Clone\\)/nicknameText").Count);
            // The pattern reads the player's row: the reward line, the money line, one line
            // between, then the Player_0 nickname. Since . does not cross a line break, each .*
            // stays within its line.
            var mine = System.Text.RegularExpressions.Regex.Match(screen,
                "rewardAmountText: text \"(\\d+)\"\\n.*moneyAmountText: text \"(\\d+)\"\\n.*\\n.*nicknameText: text \"Player_0\"");
            Assert.True(mine.Success);
            var experience = double.Parse(mine.Groups[1].Value);
            var money = double.Parse(mine.Groups[2].Value);
            var gold = Resource("resources.gold").Value;

            player.Execute("tap btnDouble");
            player.Execute("tap btnGet"); // the ad covers the screen: paid once
            player.Execute("wait 3");
            // The double pays both twice: with a reward of 30 and money of 50 from 120 gold,
            // experience ends at 60 and gold at 220. Experience therefore starts at 0 here.
            Assert.Equal(2 * experience, Resource("resources.experience").Value);
            Assert.Equal(gold + 2 * money, Resource("resources.gold").Value);
            Assert.Contains("lobby crowd: units.gangster x5", player.Screen());
        }

        [Fact]
        public void C7_TheTopsShowTheClimbOfTheRoundOnReturnToTheLobby()
        {
            var player = Round();
            TakeBonuses(player, 4);
            player.Execute("wait 120");
            var top = ReferenceType.Tops.GetData<DataTop>("tops.round");
            Assert.Equal(10, top.Members.Items.Count);
            var place = top.Place;
            // Setting the last place three below the current one makes the informer show a climb
            // of 3. Once it is shown, LastPlace is the current place again.
            top.LastPlace = place + 3;

            player.Execute("tap btnGet");
            // The rate-us window may come first, so up to three times it is answered with five
            // stars before looking again for the place informer.
            for (var i = 0; i < 3 && !player.Screen().Contains("WindowPlaceInformer"); i++)
            {
                player.Execute("tap star5");
                player.Execute("tap WindowRateUs/btnOk");
                player.Execute("wait 1");
            }
            var screen = player.Screen();
            Assert.Contains("WindowPlaceInformer/caption: text \"Top players\"", screen);
            Assert.Contains("ItemTop(Clone)/deltaText: text \"3\"", screen);
            Assert.Contains("ItemTop(Clone)/nick: text \"Player_0\"", screen);
            Assert.Equal(place, top.LastPlace);
            player.Execute("wait 5");
            player.Execute("tap WindowPlaceInformer/btnOk");
            Assert.DoesNotContain("WindowPlaceInformer", player.Screen());
        }

        [Fact]
        public void C6_SkinsArePreviewedBoughtWithGoldAskedForMoneyUnpaidUnlockedByTheirQuestAndSelected()
        {
            var player = Lobby();
            player.Execute("tap btnSkins");
            Assert.Contains("ItemSkinInformer(Clone)/selected/selectedCaption: text \"Selected\"", player.Screen());
            player.Execute("tap ItemObject(Clone)#2");
            var screen = player.Screen();
            Assert.Contains("WindowSkins/skinNameText: text \"Ninja\"", screen);
            // Ninja is previewed on the lobby crowd but can't be bought with 20 gold. With 300
            // more it can, and 320 - 300 leaves 20.
            Assert.Contains("WindowSkins/buttons/buy/btnBuy: button (disabled)", screen);
            Assert.Contains("lobby crowd: units.ninja x5", screen);

            Resource("resources.gold").Increment(300);
            player.Execute("tap ItemObject(Clone)#2");
            player.Execute("tap btnBuy");
            Assert.Equal(20, Resource("resources.gold").Value);
            Assert.True(Unit<DataUnitCrowd>("units.ninja").IsCurrent);

            player.Execute("tap ItemObject(Clone)#4");
            screen = player.Screen();
            Assert.Contains("WindowSkins/skinNameText: text \"Iron Man\"", screen);
            Assert.Contains("WindowSkins/buttons/unlockNow/cost: text \"$4.99\"", screen);
            // The money purchase ends unpaid: no count, and Iron Man stays unavailable.
            player.Execute("tap btnBuyMoney");
            Assert.Equal(0, ReferenceType.Purchases.GetData<DataPurchase>("zalrarel.citygangs.offers.ironman").Count);
            Assert.False(Unit<DataUnitCrowd>("units.ironman").Available(StaticType.ProfileCommon.Instance<IPayer>()));

            // The police skin needs three statuettes. Once they are counted, closing the skins
            // window shows an unlock window for each unlocked skin in turn, Ninja then Police.
            player.Execute("tap ItemObject(Clone)#3");
            Assert.Contains("unavailable/progressText: text \"0/3\"", player.Screen());
            ReferenceType.Longs.GetData<DataLong>("longs.statuette.police").Increment(3);
            player.Execute("tap closeButton");
            player.Execute("wait 1");
            Assert.Contains("WindowSkinUnlocked/skinName: text \"Ninja\"", player.Screen());
            player.Execute("tap WindowSkinUnlocked/btnOk");
            player.Execute("wait 1");
            Assert.Contains("WindowSkinUnlocked/skinName: text \"Police\"", player.Screen());
            player.Execute("tap WindowSkinUnlocked/btnOk");

            player.Execute("tap btnSkins");
            player.Execute("tap ItemObject(Clone)#3");
            Assert.Contains("WindowSkins/skinNameText: text \"Police\"", player.Screen());
            // Selecting Police makes it current, and the lobby crowd takes it.
            player.Execute("tap toggleSelect");
            player.Execute("tap closeButton");
            Assert.True(Unit<DataUnitCrowd>("units.police").IsCurrent);
            Assert.Contains("lobby crowd: units.police x5", player.Screen());
        }

        [Fact]
        public void C9_TheVipOfferAfterFiveRoundsAndRemoveAdsAreAskedForMoneyUnpaid()
        {
            var player = Lobby();
            // With longs.sessions at 5, a round played and left brings the offer, whose count-down
            // starts at 23:59:5x.
            ReferenceType.Longs.GetData<DataLong>("longs.sessions").Set(5);
            player.Execute("tap btnPlay");
            player.Execute("wait 1");
            player.Execute("tap btnExit");
            player.Execute("tap btnLeave");
            player.Execute("wait 1");
            Assert.Contains("WindowMainMenu/offer/timeLeft: text \"23:59:5", player.Screen());

            player.Execute("tap btnOffer");
            Assert.Contains("WindowVIP/buttonCaption: text \"$4.99\"", player.Screen());
            // Both purchases stay unpaid: no count, no bonus, and both buttons still shown.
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
            // The sound switch turns the stored sound setting off and changes its label.
            player.Execute("tap sound");
            Assert.Contains("WindowSettings/soundSwitcherText: text \"Sound off\"", player.Screen());
            Assert.False(ReferenceType.Bools.GetData<DataBool>("bools.settings.sound").Value);
            player.Execute("tap btnRateUs");
            // Later closes the window without setting the rated flag. Five stars and OK then set
            // it and open a URL.
            player.Execute("tap btnLater");
            Assert.DoesNotContain("WindowRateUs", player.Screen());
            Assert.False(ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Value);
            player.Execute("tap btnSettings");
            player.Execute("tap btnRateUs");
            player.Execute("tap star5");
            player.Execute("tap WindowRateUs/btnOk");
            Assert.True(ReferenceType.Bools.GetData<DataBool>("bools.rateUs").Value);
            Assert.NotNull(Application.OpenedURL);

            player.Execute("tap editUserNicknameButton");
            // The typed nickname replaces Player_ on the lobby crowd.
            player.Execute("type input Rocky");
            player.Execute("tap continueButton");
            Assert.Contains("lobby crowd: units.gangster x5, nick Rocky", player.Screen());

            player.Execute("tap btnPlay");
            player.Execute("wait 1");
            player.Execute("tap btnExit");
            // Leaving a round returns to the menu with no crowd left in the scene.
            player.Execute("tap btnLeave");
            player.Execute("wait 1");
            Assert.Contains("WindowMainMenu/btnPlay: button", player.Screen());
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayerCrowd>());

            player.Execute("tap btnExit");
            // Cancel keeps the game running; the exit window's own button asks to quit.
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
            // The first daily window shows 0/7. Claiming pays 20, and a restart the same day shows
            // no window.
            Assert.Contains("WindowDailyBonus/text: text \"0/7\"", player.Screen());
            player.Execute("tap buttonGet");
            player.Execute("wait 1");
            Assert.Equal(20, Resource("resources.gold").Value);
            Assert.DoesNotContain("WindowDailyBonus", player.Screen());

            player = Start();
            Assert.DoesNotContain("WindowDailyBonus", player.Screen());

            // Moving the stored claim time back one second more than a day makes the next start
            // show 1/7. The second day pays 40, so 20 + 40 = 60.
            Resource("resources.time.daily").Increment(-86401);
            player.Execute("wait 0.1");
            player = Start();
            Assert.Contains("WindowDailyBonus/text: text \"1/7\"", player.Screen());
            player.Execute("tap buttonGet");
            player.Execute("wait 1");
            Assert.Equal(60, Resource("resources.gold").Value);
        }

        [Fact]
        public void ANeutralInTheLeadersActionSphereJoinsTheCrowd()
        {
            var player = Round();
            var me = Me();
            var count = me.Count;
            var neutral = UnityEngine.Object.FindObjectsOfType<ColliderInfo>().First(c => c.AI != null && c.AI.Neutral && c.AI.Owner == null);
            // Placed six units from the leader, inside the radius of 8 that C3 reads off the
            // recruiter, the neutral joins within 0.1 s: its owner, layer and team become the
            // player's.
            neutral.transform.position = me.transform.position + new Vector3(6, 0, 0);
            player.Execute("wait 0.1");
            Assert.Same(me.GetComponent<PController>(), neutral.AI.Owner);
            Assert.True(me.Count > count);
            Assert.Equal("PlayerUnit", LayerMask.LayerToName(neutral.gameObject.layer));
            Assert.Equal(me.Team, neutral.PController.Team);
        }

        [Fact]
        public void ABiggerCrowdStealsTheUnitsOfASmallerOneThatTouchThem()
        {
            var player = Round();
            // The nine seconds outlast the start-of-round shield, which the shield test finds gone
            // by then.
            player.Execute("wait 9");
            var me = Me();
            var smaller = Rivals().First(p => p.Count > 1 && p.Count < me.Count);
            var count = smaller.Count;
            var theirs = UnitsOf(smaller)[0];
            // A smaller crowd's unit touching the player's leader changes owner, and their count
            // drops by one. The player's unit touching the smaller leader stays the player's.
            Touch(player, theirs, me);
            Assert.Same(me.GetComponent<PController>(), theirs.AI.Owner);
            Assert.Equal(count - 1, smaller.Count);
            Assert.True(Long("longs.steals.session") > 0);

            var mine = UnitsOf(me)[0];
            Touch(player, mine, smaller);
            Assert.Same(me.GetComponent<PController>(), mine.AI.Owner);
        }

        [Fact]
        public void ALoneLeaderIsKilledByACrowdButALeaderWithUnitsIsNot()
        {
            var player = Round();
            player.Execute("wait 9");
            var me = Me();
            var leader = Rivals().First(p => p.Count > 1 && p.Count < me.Count);
            // A leader that still has units survives the touch.
            Touch(player, leader, me);
            Assert.False(leader.IsDead);

            var lone = Rivals().OrderBy(p => p.Count).First();
            // All its units touching the player's leader are taken, leaving a count of 1, the
            // leader alone. The next touch kills it, and the kill informer is gone three seconds
            // later.
            foreach (var unit in UnitsOf(lone))
                Touch(player, unit, me);
            Assert.Equal(1, lone.Count);
            Touch(player, lone, me);
            Assert.True(lone.IsDead);
            Assert.Equal(1, Long("longs.kills.session"));
            var screen = player.Screen();
            Assert.Contains("WindowInformer/informerTopText: text \"You killed\"", screen);
            Assert.Contains($"WindowInformer/informerBottomText: text \"{lone.Nick}\"", screen);
            Assert.Contains("WindowHUD/PanelKills/killsAmountText: text \"1\"", screen);
            player.Execute("wait 3");
            Assert.DoesNotContain("WindowInformer", player.Screen());
            Assert.Contains("WindowHUD/PanelTimer", player.Screen());
        }

        [Fact]
        public void MyLoneLeaderKilledShowsTheKilledScreenThatPaysItsPlaceAndReturnsToTheLobby()
        {
            var player = Round();
            player.Execute("wait 9");
            var me = Me();
            var killer = Rivals().OrderByDescending(p => p.Count).First();
            // The player's units go to the biggest rival one by one until the leader is alone;
            // touching a unit of that rival then kills it.
            foreach (var unit in UnitsOf(me))
                Touch(player, unit, killer);
            Assert.Equal(1, me.Count);
            Touch(player, me, UnitsOf(killer)[0]);
            Assert.True(me.IsDead);
            var screen = player.Screen();
            Assert.Contains($"WindowOwnKilled/killerNickNameText: text \"{killer.Nick}\"", screen);
            // The place reward here is 10, paid as experience on OK.
            Assert.Contains("WindowOwnKilled/rewardAmountText: text \"10\"", screen);

            player.Execute("tap WindowOwnKilled/btnOk");
            Assert.Equal(10, Resource("resources.experience").Value);
            Assert.Contains("WindowMainMenu/btnPlay: button", player.Screen());
        }

        [Fact]
        public void TheShieldOfTheRoundsStartKeepsALoneLeaderAliveAndItsUnitsUntilItEnds()
        {
            var player = Round();
            var me = Me();
            // At the start a lone rival is shielded and survives the touch, and the smaller
            // crowd's unit also stays theirs, unlike in the steal test.
            var lone = Rivals().First(p => p.Count == 1);
            var smaller = Rivals().First(p => p.Count > 1 && p.Count < me.Count);
            Assert.True(lone.Shield);
            Assert.Contains("PanelBonuses/ItemTimeBonus(Clone)shield/icon: sprite bonuses.shield.icon", player.Screen());
            Touch(player, lone, me);
            Assert.False(lone.IsDead);
            var theirs = UnitsOf(smaller)[0];
            Touch(player, theirs, me);
            Assert.Same(smaller.GetComponent<PController>(), theirs.AI.Owner);

            // Nine seconds later the shield is off, and the lone leader dies as in the test above.
            player.Execute("wait 9");
            Assert.False(lone.Shield);
            foreach (var unit in UnitsOf(lone))
                Touch(player, unit, me);
            Touch(player, lone, me);
            Assert.True(lone.IsDead);
        }
    }
}
