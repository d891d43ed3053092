/*
 * Asset bundle kinds, passed to IAssetBundlesLoader to load or list scenes.
 */
namespace CyreLor
{
    public enum AssetBundleType
    {
        Scenes
    }
}
