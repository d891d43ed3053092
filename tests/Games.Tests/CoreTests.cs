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
        public CoreTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "games-tests", Guid.NewGuid().ToString("N"));
            Resources.Roots = new List<string> { Path.Combine(AppContext.BaseDirectory, "Data", "Core") };
            Start();
        }

        private static void Start()
        {
            PlayerLoop.Reset();
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Core"));
            PlayerLoop.Frame();
        }

        private static IPayer Payer => StaticType.ProfileCommon.Instance<IPayer>();

        private static DataResource Gold => ReferenceType.Resources.GetData<DataResource>("resources.gold");

        [Fact]
        public void PricePaysWhileTheResourceLastsThenRefuses()
        {
            var price = new ReferencePriceResource(new Dictionary<string, object>
            {
                ["resourceType"] = (long)ReferenceType.Resources, ["resourceId"] = "resources.gold", ["amount"] = 60.0, ["category"] = "shop"
            });

            Assert.True(price.Pay(Payer));
            Assert.Equal(40, Gold.Value);
            Assert.False(price.Pay(Payer));
            Assert.Equal(40, Gold.Value);
        }

        [Fact]
        public void TimeRequirementWaitsItsPeriodFromTheLastUpdate()
        {
            var daily = new RequirementTimeResource(new Dictionary<string, object>
            {
                ["resourceId"] = "resources.time.daily", ["seconds"] = 86400L
            });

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
            Gold.Increment(25);
            PlayerLoop.Frame();

            Start();
            Assert.Equal(125, Gold.Value);
        }
    }
}
