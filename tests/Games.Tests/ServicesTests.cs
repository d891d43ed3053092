/*
 * Builds a scene from the Services resource data and tests the shared gameplay services on it.
 * Covered are key input walking a controlled unit, an AI follow action steering that unit to a
 * target, the colliders' info container and the respawn controller. Time advances through Player
 * commands or explicit PlayerLoop.Frame calls, so each assertion reads state after known frames.
 * The Unit property looks the unit up again on every use by its path under the instance renamed
 * Scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyreLor;
using CyreLor.BOTS;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // The gameplay services that the games' starts create (input, navigation, colliders' infos, respawn points), through
    // the code that calls them, on a scene with the services, a unit (TopDownPController) and a bonus.
    public class ServicesTests
    {
        private readonly Player player = new Player();

        public ServicesTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
            // Resource loading is pointed at the Data/Services folder beside the test binaries so
            // Load finds the Services prefab. The instance is renamed Scene because the Find paths
            // below start with it.
            Resources.Roots = new List<string> { Path.Combine(AppContext.BaseDirectory, "Data", "Services") };
            player.Start(() => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Services")).name = "Scene");
        }

        private static GameObject Unit => GameObject.Find("Scene/Unit");

        [Fact]
        public void ArrowKeySendsTheAxisThatWalksTheControlledUnitUntilReleased()
        {
            Unit.GetComponent<PController>().SetControlled(true);

            // One second of the right arrow must move the unit 4 to 6 units along x and none along
            // z. After release, another second leaves x unchanged to three decimals.
            player.Execute("key RightArrow 1");
            var walked = Unit.transform.position;
            Assert.InRange(walked.x, 4f, 6f);
            Assert.Equal(0f, walked.z, 3);

            player.Execute("wait 1");
            Assert.Equal(walked.x, Unit.transform.position.x, 3);
        }

        [Fact]
        public void BotFollowsTheWayToItsPoint()
        {
            var ai = new AI(Unit) { Main = true, Neutral = true, AttackDistance = 1f };
            Unit.GetComponent<PController>().AI = ai;
            var target = new GameObject("Target").transform;
            target.position = new Vector3(6f, 0f, 8f);
            var follow = ActionsFactory.CreateFollow(target, ai, 10f);
            ai.AddAction(AIStatus.Calmness, follow);

            // The loop stops at 100 frames, so a follow that never ends fails the assertion below
            // instead of looping on.
            for (var i = 0; i < 100 && !follow.Ended; i++)
                PlayerLoop.Frame();

            Assert.True(follow.Ended);
            // Arrival is checked as within 1.1 of the target, and it must happen before Time.time
            // reaches three seconds.
            Assert.InRange(Vector3.Distance(Unit.transform.position, target.position), 0f, 1.1f);
            Assert.True(Time.time < 3f);
        }

        [Fact]
        public void ColliderInfoIsFoundByItsColliderUntilItIsDestroyed()
        {
            var bonus = GameObject.Find("Scene/Bonus");
            var collider = bonus.GetComponent<Collider>();
            var container = StaticType.CollidersContainer.Instance<IColliderInfoContainer>();
            Assert.Same(bonus.GetComponent<ColliderInfo>(), container.GetInfo(collider));
            Assert.Null(container.GetInfo(Unit.GetComponent<Collider>()));

            UnityEngine.Object.Destroy(bonus);
            // One frame is run so the Destroy call takes effect before the container is asked
            // again.
            PlayerLoop.Frame();
            Assert.Null(container.GetInfo(collider));
        }

        [Fact]
        public void RespawnGivesAFreePointOfTheTeamAndTheNearestPoints()
        {
            var respawn = StaticType.RespawnController.Instance<IRespawnController>();
            // With the unit at its scene position, team MyTeam with radius 2 gets the point named
            // Base.
            Assert.Equal("Base", respawn.GetPoint(IRespawnController.MyTeam, 2f).name);

            Unit.transform.position = new Vector3(20f, 0f, 0f);
            // With the unit moved to x = 20, ten calls for team 1 in a row all return Rival2, so
            // the answer must be the same on every call.
            for (var i = 0; i < 10; i++)
                Assert.Equal("Rival2", respawn.GetPoint(1, 2f).name);

            // Asking for team -1 around (15, 0, -10) within 40, limited to 2 points, gives Rival1
            // then Base in that order.
            var near = respawn.GetNear(-1, new Vector3(15f, 0f, -10f), 40f, 2);
            Assert.Equal(new[] { "Rival1", "Base" }, near.ConvertAll(p => p.name));
        }
    }
}
