/*
 * Loads the Blinker prefab and checks its caption colour while PlayerLoop advances time, and again
 * after the object is deactivated and reactivated. The constructor resets PlayerLoop and points
 * Resources at the Engine data folder before anything is loaded.
 */
using System;
using System.IO;
using CyreLor;
using TMPro;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    // The first commit's components on the stand-in engine: a prefab's life cycle, coroutines and activity.
    public class EngineTests
    {
        public EngineTests()
        {
            // Resetting first means time and coroutines left over from another test do not run
            // here.
            PlayerLoop.Reset();
            Resources.Roots = new System.Collections.Generic.List<string> { Path.Combine(AppContext.BaseDirectory, "Data", "Engine") };
        }

        [Fact]
        public void BlinkerBlinksWhileActiveAndStopsWhenHidden()
        {
            var blinker = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Blinker"));
            var caption = blinker.transform.Find("captionLabel").GetComponent<TextMeshProUGUI>();
            Assert.Equal(Color.red, caption.color);

            // After 0.45 s the caption has switched from red to white.
            PlayerLoop.Run(0.45f);
            Assert.Equal(Color.white, caption.color);

            blinker.SetActive(false);
            // While inactive for a full second the colour stays white, so the blinking stops with
            // the object.
            PlayerLoop.Run(1f);
            Assert.Equal(Color.white, caption.color);

            // Reactivating restores red at once, before any time has run.
            blinker.SetActive(true);
            Assert.Equal(Color.red, caption.color);
        }
    }
}
