using System;
using System.IO;
using System.Linq;
using CyreLor;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Games.Tests
{
    // craft from its start, through the player's commands (jobs K1–K2).
    public class CraftTests
    {
        public CraftTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
        }

        private static Player Start()
        {
            var player = new Player();
            player.Start(CyreLor.CRAFT.StartCraft.Create);
            player.Execute("wait 1");
            return player;
        }

        // The field's lines of `screen`: the stage, then the placed cubes.
        private static string[] Field(Player player) =>
            player.Screen().Split('\n').Where(l => l.StartsWith("stage ") || l.StartsWith("cube ")).ToArray();

        [Fact]
        public void K1_TapsPlaceACubeOnTheFieldAndRemoveItAndTheArrowsChangeTheStage()
        {
            var player = Start();
            Assert.Equal(new[] { "stage 0" }, Field(player));

            // At stage 0, a tap on the plane places a grass cube at 0,0,0, and a tap on that cube
            // removes it.
            player.Execute("tap Plane");
            Assert.Equal(new[] { "stage 0", "cube 0,0,0: grass" }, Field(player));
            player.Execute("tap cube");
            Assert.Equal(new[] { "stage 0" }, Field(player));
            // No frame so far has recorded an error.
            Assert.Empty(PlayerLoop.Errors);

            player.Execute("tap Plane");
            // RightArrow raises the stage to 1. After the wait, the new tap places at y = 1 and
            // the stage-0 cube shows faded.
            player.Execute("key RightArrow");
            player.Execute("wait 1");
            player.Execute("tap Plane");
            Assert.Equal(new[] { "stage 1", "cube 0,0,0: grass (faded)", "cube 0,1,0: grass" }, Field(player));
        }

        [Fact]
        public void K2_TheChosenKindIsPlacedAndKeptForTheNextStart()
        {
            var player = Start();
            // toggle#2 is the second toggle under the panel item, and the placed cube then shows
            // it selects stone.
            player.Execute("tap ItemCube(Clone)/toggle#2");
            Assert.Equal(new[] { "stage 0" }, Field(player)); // a tap on the panel is outside the camera's rectangle
            player.Execute("tap Plane");
            Assert.Equal(new[] { "stage 0", "cube 0,0,0: stone" }, Field(player));

            // A restart in the same save folder brings the choice back as the current cube kind.
            player = Start();
            var toggles = player.Screen().Split('\n').Where(l => l.Contains("ItemCube(Clone)/toggle")).ToArray();
            // The last word of each toggle line is on or off. A disabled toggle would end in
            // (disabled) and fail this comparison.
            Assert.Equal(new[] { "off", "on", "off" }, toggles.Select(l => l.Split(' ').Last()));
            Assert.Equal("cube.stone", ReferenceType.Cubes.GetDatas<DataCubes>().Current.Id);
        }

        [Fact]
        public void TheRayRemovesOnlyTheStagesCubesAndPlacesWhereItCrossesTheStagesPlane()
        {
            var player = Start();
            player.Execute("tap Plane");
            // Swipe up moves to stage 1. Tab then hides the stage's plane, so a tap on it answers
            // with the error text.
            player.Execute("swipe up");
            player.Execute("wait 1");
            player.Execute("key Tab"); // the plane hidden, the ray reaches the cube below: not on this stage, it stays
            Assert.Equal("no active object 'Plane'", player.Execute("tap Plane"));
            player.Execute("tap cube");
            Assert.Equal(new[] { "stage 1, plane hidden", "cube 0,0,0: grass (faded)" }, Field(player));

            player.Execute("key Tab");
            player.Execute("tap cube"); // the stage's plane stands in front of the cube below: a cube on stage 1
            var field = Field(player);
            Assert.Equal(3, field.Length);
            // The new cube is the third field line: its y is 1, while x and z depend on where the
            // ray meets the plane.
            Assert.Matches(@"^cube -?\d+,1,-?\d+: grass$", field[2]);
        }

        [Fact]
        public void TheStageStepsByOneNeverBelowTheGroundAndUseShowsTheOtherStagesWhole()
        {
            var player = Start();
            player.Execute("tap Plane");
            // At stage 0, LeftArrow and swipe down both leave the stage at 0, with the cube
            // unfaded.
            player.Execute("key LeftArrow");
            player.Execute("swipe down");
            player.Execute("wait 1");
            Assert.Equal(new[] { "stage 0", "cube 0,0,0: grass" }, Field(player));

            player.Execute("swipe up");
            player.Execute("wait 1");
            Assert.Equal(new[] { "stage 1", "cube 0,0,0: grass (faded)" }, Field(player));
            // E shows the other stages' cubes whole. That view stays across a stage up and back
            // down, and a second E fades them again.
            player.Execute("key E");
            Assert.Equal(new[] { "stage 1", "cube 0,0,0: grass" }, Field(player));
            player.Execute("key RightArrow");
            player.Execute("wait 1");
            player.Execute("key LeftArrow");
            player.Execute("wait 1");
            Assert.Equal(new[] { "stage 1", "cube 0,0,0: grass" }, Field(player));
            player.Execute("key E");
            Assert.Equal(new[] { "stage 1", "cube 0,0,0: grass (faded)" }, Field(player));
        }
    }
}
