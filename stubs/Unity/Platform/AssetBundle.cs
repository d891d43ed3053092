// Stand-in for UnityEngine.AssetBundle: no bundle files exist here, so loading one gives null, as for a missing file.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path) => null;

        public string[] GetAllScenePaths() => new string[0];

        public T[] LoadAllAssets<T>() where T : Object => new T[0];

        public T LoadAsset<T>(string name) where T : Object => null;
    }
}
