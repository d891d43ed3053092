namespace CyreLor {
	/// <summary>
	/// Загрузчик бандлов: сцены и ассеты из бандлов.
	/// </summary>
	public interface IAssetBundlesLoader : IStatic, ISender {
		void LoadSceneFullPath (AssetBundleType type, string scene);

		/// <summary>
		/// Scene paths in the bundle of this type; pass one to LoadSceneFullPath.
		/// </summary>
		string[] GetAllScenesPath (AssetBundleType type);
	}
}
