// Stand-in for UnityEngine.Networking: there is no network here, so every request completes at once with an error.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private const string NoNetwork = "Cannot connect to destination host";

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError => isDone && error != null;
        public bool isHttpError => false;
        public float downloadProgress => isDone ? 1f : 0f;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            error = NoNetwork;
            isDone = true;
            return new UnityWebRequestAsyncOperation(this);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerAssetBundle
    {
        // The bundle a finished request downloaded: none, as every request fails.
        public static AssetBundle GetContent(UnityWebRequest request) => null;
    }
}
