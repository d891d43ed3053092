/*
 * Drives the sun bonus button by tracking whether the timed sun bonus from TimeBonuses is running.
 * It reacts through the bonus's OnChangedItem event and through a per-frame check in Update. While
 * the bonus runs, DOTween's global time scale is 3, the sun icon flips on a random timer, and
 * collected income images are copied and sent flying. When the bonus ends, the scale returns to 1,
 * income is multiplied by 0.5 for a time and the SunResult page is requested.
 */
using System.Collections;
using CyreLor.FARM;
using UnityEngine;
using UnityEngine.UI;

namespace CyreLor.UI {

    public class WindowSun : WindowFarm
    {
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI)]
        private int soundActivated = -1;
        [SerializeField]
        [SoundMixerSelector(SoundMixer.UI)]
        private int soundDeactivated = -1;
        [SerializeField] private Button btnSun;
        [SerializeField] private Image sunIcon;
        private DataTimeBonus bonusSun;
        /// <summary>
        /// True from an activation seen in UpdateSunBonus until the end handling clears it; that
        /// end handling runs only on the change from true to false.
        /// </summary>
        private bool bonusActiveSun;
        /// <summary>
        /// -1 means idle; it is set to 0 when the bonus ends, then Update adds frame time until it
        /// passes 10 seconds and resets it to -1.
        /// </summary>
        private float bonusSunInactiveTime = -1;
        private bool NormalMode
        {
            get
            {
                // Tutorial steps above 11 count as normal mode.
                return Farm.Tutorial.Step > 11;
            }
        }
        protected override void Init()
        {
            if (!Application.isPlaying) return;
            base.Init();
            bool normal = NormalMode;
            // Clicks do nothing while the bonus runs, so the BonusSun page opens only when the sun
            // is inactive.
            btnSun.onClick.AddListener(() => { if (!bonusActiveSun) { ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.BonusSun); } });
            bonusSun = ExtensionsBase.GetData<DataTimeBonus>(ReferenceType.TimeBonuses, "timeBonuses.sun");
            bonusSun.OnChangedItem += UpdateSunBonus;
            // Called once here so that a bonus already running when the window initializes is
            // picked up.
            UpdateSunBonus();
        }

        private void UpdateSunBonus()
        {
            if (bonusSun.Left > 0.0f)
            {
                bonusActiveSun = true;
                Sounds.Play(soundActivated);
                this.StartCoroutine(ScaleCoroutine());
                DOTween.GlobalTimeScale(3);
            }
            else
            {
                if (bonusActiveSun)
                {
                    bonusActiveSun = false;
                    bonusSunInactiveTime = 0;
                    Sounds.Play(soundDeactivated);
                    DOTween.GlobalTimeScale(1);
                    // When the bonus ends, MultiplyCurrentIncomeTemporarily(0.5) scales the slot
                    // income.
                    ExtensionsBase.GetDatas<DataSlotsFarm>(ReferenceType.Slots).MultiplyCurrentIncomeTemporarily(0.5);
                    ExtensionsBase.Reaction(StaticType.UI, Message.RequestPage, Page.SunResult);
                }
            }
        }
        private IEnumerator ScaleCoroutine()
        {
            while (true)
            {
                // Waits 2 seconds plus GetRnd(8, false) between changes.
                yield return new WaitForSeconds(2 + ExtensionMethods.GetRnd(8, false));
                if (bonusActiveSun)
                {
                    // Negating x mirrors the icon horizontally on each pass, so it keeps switching
                    // its facing while the bonus runs.
                    sunIcon.transform.localScale = new Vector3(sunIcon.transform.localScale.x * -1, sunIcon.transform.localScale.y, 1);
                    
                }
                else
                {
                    sunIcon.transform.localScale = Vector3.one;
                }
            }

        }

        private void Update()
        {
            if (!Application.isPlaying) return;
            if (bonusActiveSun && bonusSun.Left <= 0.0f) UpdateSunBonus(); // the sun ran out: nothing else sends it
            if (bonusSunInactiveTime == -1.0f)
            {
                return;
            }
            bonusSunInactiveTime += Time.deltaTime;
            if (bonusSunInactiveTime > 10.0f)
            {
                bonusSunInactiveTime = -1.0f;
            }
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            bool normal = NormalMode;
        }
        protected override void AfterHide(params object[] parameters)
        {
            base.AfterHide(parameters);
        }

        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);
            switch (message)
            {
                case Message.GardenModeChanged:
                    bool normal = NormalMode;
                    break;

                case Message.TutorialStepComplete:
                    ExtensionMethods.Get<long>(parameters, 0);
                    break;
                case Message.IncomeCollected:
                    if (bonusSun.Left > 0.0f)
                    {
                        CoinAnimation(ExtensionMethods.Get<Image>(parameters, 0));
                    }
                    break;
            }
        }

        private void CoinAnimation(Image image)
        {
            // The true argument keeps the clone at the same place on screen while it is parented
            // under the sun button; the clone is then moved behind its siblings and the original
            // image is hidden.
            RectTransform icon = Instantiate(image, btnSun.gameObject.transform, true).rectTransform;
            icon.SetAsFirstSibling();
            image.gameObject.SetActive(false);
            // Each axis gets GetRnd(150, true); the clone tweens to that anchored offset over 0.8
            // with its own time scale of 0.33 and InQuad easing, and is destroyed when the tween
            // completes.
            Vector2 rndOffset = new Vector2(ExtensionMethods.GetRnd(150, true), ExtensionMethods.GetRnd(150, true));
            string aid = DOTween.To(() => { return icon.anchoredPosition; }, (x) => { icon.anchoredPosition = x; }, rndOffset, 0.8f);
            DOTween.SetTimeScale(aid, 0.33f);
            DOTween.SetEase(aid, Ease.InQuad);
            DOTween.OnComplete(aid, () =>
                {
                    Destroy(icon.gameObject);
                });
        }
    }
}
