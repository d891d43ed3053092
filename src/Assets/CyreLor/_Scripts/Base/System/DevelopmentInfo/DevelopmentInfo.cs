/*
 * Reports the app version and a platform name, and measures average FPS. StartAVG resets the
 * counters, and Update counts frames and unscaled seconds while measuring is on. EndAVG stops
 * counting, so AvgFPS keeps the value of the last window.
 */
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Версия приложения, платформа (папка бандлов на сервере) и средний FPS между StartAVG и EndAVG.
    /// </summary>
    public class DevelopmentInfo : StaticBehaviour, IDevelopmentInfo
    {
        private bool measuring;
        private int frames;
        private float seconds;

        public override StaticType StaticType => StaticType.DevelopmentInfo;

        public string Version => Application.version;

        public string Platform
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return "Android";
                    case RuntimePlatform.IPhonePlayer:
                        return "iOS";
                    default:
                        // Platforms other than Android and iOS give the enum member name.
                        return Application.platform.ToString();
                }
            }
        }

        /// <summary>
        /// 300 frames over 5 seconds give 60; before any frame has been counted it gives 0 rather
        /// than dividing by zero.
        /// </summary>
        public float AvgFPS => seconds > 0f ? frames / seconds : 0f;

        public void StartAVG()
        {
            measuring = true;
            frames = 0;
            seconds = 0f;
        }

        public void EndAVG()
        {
            measuring = false;
        }

        private void Update()
        {
            if (!measuring)
                return;
            frames++;
            // Unscaled time keeps the time scale from distorting the measurement.
            seconds += Time.unscaledDeltaTime;
        }
    }
}
