/*
 * Variant of Scenes that takes its scenes from asset bundles. It loads through the asset bundle
 * loader, picks random maps from every bundled scene path, and accepts any path as a map.
 */
using UnityEngine;

namespace CyreLor
{
    public class ScenesFromBundles : Scenes
    {
        protected override void LoadLevelMethod(string sceneName)
        {
           StaticType.AssetBundlesLoader.Instance<IAssetBundlesLoader>().LoadSceneFullPath(AssetBundleType.Scenes, sceneName);
        }

        #region Maps
      
       
        public override string GetRandomMap()
        {
            return StaticType.AssetBundlesLoader.Instance<IAssetBundlesLoader>().GetAllScenesPath(AssetBundleType.Scenes).RandomElement();
        }

        /// <summary>
        /// Unlike the base, an unknown path never cancels a load: it gets a simple entity cached
        /// under the lowercase path.
        /// </summary>
        protected override IMapEntity GetMapEntity(string path)
        {
            IMapEntity mapEntity = null;
            if (!this.MapsDictionary.TryGetValue(path.ToLower(), out mapEntity))
            {
                Debug.LogWarningFormat(this, "Scene by name '{0}' is not found!", path);
                mapEntity = new MapEntitySimple(path);
                this.MapsDictionary[path.ToLower()] = mapEntity;
            }

            return mapEntity;
        }

        /// <summary>
        /// No ToBattle event is sent before bundle loads.
        /// </summary>
        protected override void SendEventOnRequest(string sceneName, IMapEntity mapEntity)
        {
            
        }

        #endregion
    }
}
