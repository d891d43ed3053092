/*
 * Shows a countdown badge for one time bonus, refreshing its text once a second until the timer
 * runs out and then hiding itself.
 */
using CyreLor.CROWD;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace CyreLor.UI
{
    public class ItemTimeBonus : UIBase, IUIItem
    {
        #region Serialize fields
        [SerializeField]
        private Image icon;
        [SerializeField]
        private TextMeshProUGUI text;
        #endregion
        TimeBonusLogic timeBonus;

        #region Properties
        public int ID { get; set; }
        public UIItemType ItemType => UIItemType.ItemTimeBonus;
        #endregion

        Coroutine updateCoroutine;

        #region Public methods
        public void DestroySelf() => Destroy(gameObject);
        public void Initialize(params object[] parameters)
        {
            // Bonus and sprite are read again only while either is missing, and each such pass
            // appends the bonus type to the object name. Without a sprite the badge stays hidden
            // and no countdown starts.
            if (timeBonus == null || icon.sprite == null)
            {
                timeBonus = parameters.Get<TimeBonusLogic>(0);
                icon.sprite = timeBonus.Sprite;
                name += timeBonus.Type;
                if (icon.sprite == null)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }
            // Stopping the previous coroutine keeps a single countdown running per badge when
            // Initialize is called again.
            if (updateCoroutine != null)
            {
                StopCoroutine(updateCoroutine);
            }

            gameObject.SetActive(true);
            updateCoroutine = StartCoroutine(UpdateRoutine());
        }
        IEnumerator UpdateRoutine()
        {
            // If the timer is already zero or less, the badge hides at once without writing any
            // text.
            while (timeBonus.Timer > 0)
            {
                text.text = timeBonus.Timer.ToTime();
                yield return new WaitForSeconds(1F);
            }
            gameObject.SetActive(false);
        }
        public void Move(int index) { }
        #endregion
    }

}
