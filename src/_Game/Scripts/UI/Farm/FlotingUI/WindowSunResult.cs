/*
 * A result window that, each time it is shown, counts a number up from 0 to the farm's SunProfits
 * over 2.5 seconds with OutCubic easing. It plays a sound whenever the displayed text changes. Its
 * action button asks for the Base page on the UI channel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CyreLor.FARM;

namespace CyreLor.UI.FARM
{
    public class WindowSunResult : Window
    {
        [SerializeField]
        private Button btnAction;

        [SerializeField]
        private TextMeshProUGUI val;

        [SerializeField, SoundMixerSelector(SoundMixer.UI, SoundMixer.Effect)]
        private int soundScoreUp = -1;

        private DataFarm farm;
        private double percent;
        private string resString = "";

        /// <summary>
        /// Fetches the farm data the first time it is read and caches it for later shows.
        /// </summary>
        private DataFarm Farm { get { if (farm == null) { farm = this.GetDatas<DataFarm>(ReferenceType.Farm); } return farm; } }

        private double Percent
        {
            get => percent;
            set
            {
                string valString = value.ToFormatNumberFarm(3);
                // The sound plays only when the formatted text changes, so tween steps too small
                // to alter the text stay silent.
                if (valString != resString)
                {
                    Sounds.Play(soundScoreUp);
                }
                percent = value;
                resString = valString;
                val.SetText(resString);
            }
        }

        protected override void Init()
        {
            if (!Application.isPlaying)
                return;
            base.Init();

            btnAction.onClick.AddListener(delegate
            {
                this.Reaction(StaticType.UI, Message.RequestPage, Page.Base);
            });
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);
            // The reset goes through the setter, so the text shows the start value before the
            // tween begins.
            Percent = 0;
            // The getter and setter lambdas send every tween step through Percent, which updates
            // the text and sound each frame.
            var tween = DOTween.To(() => Percent, (x) => Percent = x, Farm.SunProfits, 2.5f);
            tween.SetEase(Ease.OutCubic);
        }


    }
}
