/*
 * Registers the ad network with the inspector game id in Awake and wraps readiness checks and
 * playback. The callback may be null and gets true only when a showing finishes, so skipped or
 * failed showings give false.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace CyreLor
{
    /// <summary>
    /// Показ рекламы через рекламную сеть; ответ true, если ролик досмотрен.
    /// </summary>
    public class AdsManager : StaticBehaviour, IADS
    {
        [SerializeField] private string gameId = "";
        [SerializeField] private bool testMode;

        public override StaticType StaticType => StaticType.AdsManager;

        public bool AdAvailable(string placementId)
        {
            return Advertisement.IsReady(placementId);
        }

        public void ShowAds(string placementId, Action<bool> callback)
        {
            Advertisement.Show(placementId, new ShowOptions
            {
                resultCallback = result => callback?.Invoke(result == ShowResult.Finished)
            });
        }

        protected override void Awake()
        {
            base.Awake();
            // Runs after base.Awake so the service is in place before the network is initialized.
            Advertisement.Initialize(gameId, testMode);
        }
    }
}
