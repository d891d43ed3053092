using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Межстраничная реклама на своём месте показа, если она готова.
    /// </summary>
    [System.Serializable]
    public class InterstialAdsHelper
    {
        [SerializeField] private string placementId = "";

        public void ShowADS()
        {
            var ads = StaticType.AdsManager.Instance<IADS>();
            if (ads.AdAvailable(placementId))
                ads.ShowAds(placementId, null);
        }
    }
}
