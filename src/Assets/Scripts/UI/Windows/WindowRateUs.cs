/*
 * Shows a rating window whose score is the number of enabled star images; the OK button first
 * plays a scale tween, and the scoring handler is passed to that tween as its callback. A positive
 * score may open a store page, then sets a stored flag, raises a rate message, plays a click
 * sound, closes the window and sends an analytics event.
 */
using CyreLor.ATTRIBUTES;
using CyreLor.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor
{
    public class WindowRateUs : Window
    {
        [ReferenceSelector(ReferenceType.Bools)]
        [SerializeField] private string rateUsId = "bools.rateUs";
        [SerializeField] private string playGoogleUrl = "https://play.google.com/store/apps/details?id=com.example.mergeship";
        [SerializeField] private string iTunesUrl = "https://itunes.apple.com/us/app/merge-ship-idle-tycoon";
        [SoundMixerSelector(SoundMixer.UI)]
        [SerializeField] private int soundOnButtonClick = 12;

        [SerializeField] private Image[] rateStars;
        [Space]
        [SerializeField] private Button okButton;

        protected override void Awake()
        {
            base.Awake();
            okButton.onClick.AddListener(TweenOkButton);
        }

        /// <summary>
        /// Every star is switched off each time the window is shown, so each showing starts from a
        /// score of zero.
        /// </summary>
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            foreach (var star in rateStars)
                star.enabled = false;
        }

        private void TweenOkButton()
        {
            okButton.transform.TweenScale(OkButtonClick, TweenMode.PingPong, 1);
        }

        private void OkButtonClick()
        {
            // The score is the count of enabled stars, e.g. three lit stars give a rate of 3.
            var rate = 0;
            foreach (var rateStar in rateStars)
                if (rateStar.enabled)
                    rate++;

            // A score of zero does nothing and leaves the window open.
            if (rate > 0)
            {
                // On Android only a full score of 5 opens the store page; on any other platform
                // every positive score opens iTunesUrl.
                if (rate == 5 || Application.platform != RuntimePlatform.Android)
                {
                    if (Application.platform == RuntimePlatform.Android)
                        Application.OpenURL(playGoogleUrl);
                    else
                        Application.OpenURL(iTunesUrl);
                }
                // The flag is stored for every positive score, including Android scores below 5
                // that open no page.
                DataBool boolData = ReferenceType.Bools.GetData<DataBool>(rateUsId);
                boolData.Set(true);
                Event(Message.Rate, rate);
                StaticType.Sounds.Instance<ISounds>().Play(soundOnButtonClick);
                Close(-1f);
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["rate"] = rate;
                StaticType.Analytics.Instance<IAnalytics>().SendEvent("rateUs", data);
            }
        }
    }
}
