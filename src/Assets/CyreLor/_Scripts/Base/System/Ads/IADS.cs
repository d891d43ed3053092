using System;

namespace CyreLor
{
    /// <summary>
    /// Реклама: готовность места показа и показ с ответом, досмотрена ли она.
    /// </summary>
    public interface IADS
    {
        /// <summary>
        /// Lets callers check that a placement is ready before calling ShowAds with it.
        /// </summary>
        bool AdAvailable(string placementId);

        void ShowAds(string placementId, Action<bool> callback);
    }
}
