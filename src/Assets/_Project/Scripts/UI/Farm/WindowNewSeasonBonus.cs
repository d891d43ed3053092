/*
 * Animates the new season bonus percentage from 0 up to twice the rounded seed count each time the
 * window is shown. A tick sound plays whenever the displayed text changes, while the market sound
 * is played from Init rather than on each show.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace CyreLor.UI.FARM
{
    public class WindowNewSeasonBonus : WindowFarm
    {
        [SerializeField]
        private TextMeshProUGUI val;
        double percent;
        string resString = "";
        double Percent
        {
            get => percent;
            // Plays soundScoreUp only when the formatted text differs from the previous one, so
            // tween steps that format the same stay silent.
            set
            {
                string added = value.ToFormatNumberFarm() + "%";
                if (added != resString)
                {
                    Sounds.Play(soundScoreUp);
                }
                percent = value;
                resString = added;
                val.SetText(resString);
            }
        }
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundMarket = -1;
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundScoreUp = -1;

        protected override void Init()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            base.Init();
            Sounds.Play(soundMarket);
        }
        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            Percent = 0;
            // Example: 12.4 seeds round to 12, so the value climbs to 24 over 2.5 seconds after a
            // 0.6 second delay, slowing toward the end.
            var tween = DOTween.To(() => Percent, x => Percent = x, 2d * System.Math.Round(Farm.Seeds.Value), 2.5f);
            tween.SetDelay(0.6f);
            tween.SetEase(Ease.OutCubic);
        }
    }
}
