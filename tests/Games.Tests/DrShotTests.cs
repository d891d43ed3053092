/*
 * Drives the DrShot game through a Player that starts it with StartDrShot.Create and then takes
 * text commands such as "wait" and "tap". The tests check the game by parsing the text that Screen
 * returns. The constructor gives every test instance its own persistent-data folder, so no test
 * reads another's files. Angle and Bullets pick lines out of that text, and At turns a bullet
 * line's comma-separated coordinates into a Vector3. One test follows a fired bullet's path over
 * time, and the other samples the weapon angle to find the range of its swing and where it turns
 * back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CyreLor.DRSHOT;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // drshot from its start, through the player's commands (job R2).
    public class DrShotTests
    {
        public DrShotTests()
        {
            // xUnit builds a new instance of the class for each test, so every test gets a fresh
            // GUID folder under the temp directory and starts without an earlier save.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Returns right after starting, with no wait, so the test's first command runs on a game
        /// that has only just begun.
        /// </summary>
        private static Player Start()
        {
            var player = new Player();
            player.Start(StartDrShot.Create);
            return player;
        }

        // The weapon's angle that `screen` shows.
        private static int Angle(Player player) =>
            int.Parse(player.Screen().Split('\n').First(l => l.StartsWith("weapon angle ")).Substring(13), CultureInfo.InvariantCulture);

        /// <summary>
        /// Each live bullet shows as one "bullet at " line, so the array length is the number of
        /// bullets on screen.
        /// </summary>
        private static string[] Bullets(Player player) => player.Screen().Split('\n').Where(l => l.StartsWith("bullet at ")).ToArray();

        private static Vector3 At(string bullet)
        {
            // Substring(10) drops the 10 characters of "bullet at ", so a line ending in "1.5,0,3"
            // yields [1.5, 0, 3]. Invariant culture makes the comma only a separator and never a
            // decimal mark.
            var xyz = bullet.Substring(10).Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }

        [Fact]
        public void R2_TheWeaponSwingsAndATapFiresABulletThatFliesUntilItsLifetimeEnds()
        {
            var player = Start();
            // Two samples taken 0.3 s apart must differ, which shows the weapon swings on its own
            // before any tap.
            player.Execute("wait 0.3");
            var angle = Angle(player);
            player.Execute("wait 0.3");
            Assert.NotEqual(angle, Angle(player));
            Assert.Empty(Bullets(player));

            // A single tap on "Player" must produce exactly one bullet line.
            player.Execute("tap Player");
            var fired = Bullets(player);
            Assert.Single(fired);
            // After one second the same single bullet has a different line, so it moved.
            player.Execute("wait 1");
            var flown = Bullets(player);
            Assert.Single(flown);
            Assert.NotEqual(fired[0], flown[0]);
            // The world position comes from the bullet object itself, because the screen text
            // gives no position for weaponPoint to measure against.
            var bullet = UnityEngine.Object.FindObjectOfType<BulletDrShot>();
            Assert.True(Vector3.Distance(bullet.transform.position, GameObject.Find("weaponPoint").transform.position) > 5f);
            player.Execute("wait 1");
            var later = Bullets(player);
            Assert.Single(later);
            Assert.True(Vector3.Dot((At(flown[0]) - At(fired[0])).normalized, (At(later[0]) - At(flown[0])).normalized) > 0.999f); // it flies on straight, not with the swing

            player.Execute("wait 1");
            Assert.Empty(Bullets(player)); // its 3 s are over
        }

        [Fact]
        public void TheSwingTurnsBackAtLevelAndStraightUp()
        {
            var player = Start();
            // Sixty samples 0.05 s apart cover three seconds of swinging.
            var angles = Enumerable.Range(0, 60).Select(_ => { player.Execute("wait 0.05"); return Angle(player); }).ToArray();
            Assert.All(angles, a => Assert.InRange(a, -90, 0));
            Assert.Contains(-90, angles);
            // Skip(1) makes 0 count only when it is reached again after the first sample.
            Assert.Contains(0, angles.Skip(1));
            // Signs of consecutive differences, with pauses (0) dropped. For example, angles 0,
            // -30, -60, -30 give -1, -1, 1.
            var turns = angles.Zip(angles.Skip(1), (a, b) => Math.Sign(b - a)).Where(s => s != 0).ToArray();
            // Any pair of neighbouring signs that differ marks a reversal. For -1, -1, 1 the pairs
            // give false, true.
            Assert.Contains(turns.Zip(turns.Skip(1), (a, b) => a != b), t => t); // it went down and came back
        }
    }
}
