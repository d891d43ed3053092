/*
 * Plays a chest-opening animation and grants gold as single-unit events. Showing the window resets
 * the chest sprite and crown and sets the gold amount and the return page. One click hides the
 * button, so the sequence runs once per show. The controller coroutine raises an achievement
 * event, plays a sound, animates the chest, starts the coin particles and the gold events, and
 * requests the return page after 3 seconds.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CyreLor.UI;

namespace CyreLor.CROWD
{
    public class WindowOpenChest : Window
    {
        [SerializeField] private Button openChestButton;

        [SerializeField] private ParticleSystem Coins;
        [SerializeField] private GameObject Crown;

        [SerializeField] private Image chestImage;
        [SerializeField] private Sprite[] chestOpenSprites;

        /// <summary>
        /// Default gold; AfterShow replaces it only with a non-zero parameter, so a show without an
        /// amount keeps the last amount used.
        /// </summary>
        private int goldAmount = 75;

        private IEnumerator ChestOpener()
        {
            // Frame 0 is the closed chest set in AfterShow, so the animation starts at frame 1.
            for (int i = 1; i < chestOpenSprites.Length; i++)
            {
                yield return new WaitForSeconds(.04f);

                chestImage.sprite = chestOpenSprites[i];
            }
        }

        private IEnumerator CoinsGiver(int amount)
        {
            int current = 0;

            // Raises one AddMoney event per unit; WaitForSeconds lasts at least one frame, so 75
            // gold takes at least 75 frames.
            while (current < amount)
            {
                current++;
                Event(Message.AddMoney, 1, false, true);
                yield return new WaitForSeconds(.01f);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            openChestButton.onClick.AddListener(OnTweenOpenChestButton);
        }

        private void OnTweenOpenChestButton()
        {
            Debug.Log("OnTweenOpenChestButton");

            openChestButton.transform.TweenScale(OnOpenChestClick);
        }

        private void OnOpenChestClick()
        {
            openChestButton.gameObject.SetActive(false);

            StartCoroutine(GiftGiverCotroller());
        }

        private IEnumerator GiftGiverCotroller()
        {
            Event(Message.AchieveIncrement, 8);

            yield return new WaitForSeconds(.3f);

            Event(Message.SoundRequest, 15);

            StartCoroutine(ChestOpener());

            yield return new WaitForSeconds(.1f);

            SpawnCoins();

            StartCoroutine(CoinsGiver(goldAmount));

            // The page request comes 3 seconds after the coins start, whether or not every unit
            // has been given.
            yield return new WaitForSeconds(3f);

            UI.Reaction(Message.RequestPage, pageOnClose);
        }

        private void SpawnCoins()
        {
            Coins.Play();
            Crown.SetActive(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void AfterShow(params object[] parameters)
        {
            base.AfterShow(parameters);

            int goldAmount = parameters.Get<int>(0);

            if (goldAmount != default)
            {
                this.goldAmount = goldAmount;
            }

            Crown.SetActive(true);

            chestImage.sprite = chestOpenSprites[0];
            openChestButton.gameObject.SetActive(true);
            var page = parameters.Get<Page>(1);

            if (page != Page.None)
            {
                pageOnClose = page;
            }

            UpdateData();
        }

        private void UpdateData()
        {

        }
    }
}
