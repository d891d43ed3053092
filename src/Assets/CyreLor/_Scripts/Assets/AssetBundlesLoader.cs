/*
 * Loads a configured list of Unity asset bundles at startup and serves scenes and assets out of
 * them. Awake registers the component in StaticContainer and keeps it across scene loads. Start
 * creates the type-keyed dictionary and runs the Loading coroutine, which tries each bundle's
 * local file first and downloads it from the server when that fails. A polling coroutine runs
 * beside each download and writes its progress into the bundle entry. The public getters look up
 * the dictionary by AssetBundleType and do nothing until Start has run and the entry reports
 * Loaded.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;



namespace CyreLor {
	public class AssetBundlesLoader : MonoBehaviour, IAssetBundlesLoader {
		/// <summary>
		/// Each bundle's Progress is divided by the count before it is added. With three bundles at
		/// 1, 0.5 and 0 the sum is 0.333 + 0.167 + 0 = 0.5. With no bundles the loop never runs and
		/// the result is 0.
		/// </summary>
		private float SummaryProgress {
			get {
				float temp = 0;
				for (int i = 0; i < bundles.Length; i++) {
					temp += bundles [i].Progress / bundles.Length;
				}
				return temp;
			}
		}



		public bool IsEmpty {
			get { return false; }
		}

		public StaticType StaticType {
			get { return StaticType.AssetBundlesLoader; }
		}



		public void SaveInstance () {
			StaticContainer.Set(StaticType, this);
		}

		public void DeleteInstance () {
			StaticContainer.Set(StaticType, null);
		}



		/// <summary>
		/// The getter prefixes the GameObject's name for logs; the setter renames the GameObject
		/// itself.
		/// </summary>
		public string Description {
			get {
				return "[AssetBundlesLoader] " + name;
			}
			set {
				name = value;
			}
		}



		[SerializeField]
		private string url = "";

		[SerializeField]
		private bool debug = true;

		[SerializeField]
		private AssetBundleData[] bundles;

		/// <summary>
		/// Used as a folder segment of the download URL. It is separate from each bundle's own
		/// Version, which is passed to the request.
		/// </summary>
		[SerializeField]
		private uint bundleVersion;

		/// <summary>
		/// Filled by Loading and keyed by each bundle's Type, so a later bundle with the same Type
		/// replaces an earlier one. It stays null until Start runs, and the public getters check
		/// for that.
		/// </summary>
		private Dictionary <AssetBundleType, AssetBundleData> dictionary;

		private List <ISubscriber> subscribers;
		/// <summary>
		/// Created on first access, so subscribers can be added before Start.
		/// </summary>
		public List <ISubscriber> Subscribers {
			get {
				if (subscribers == null) {
					subscribers = new List <ISubscriber>();}
				return subscribers;
			}
		}

		/// <summary>
		/// A subscriber already in the list is ignored, so each one gets a single Reaction per
		/// Event.
		/// </summary>
		public void AddSubscriber (ISubscriber subscriber) {
			if (Subscribers.Contains(subscriber)) {
				return;
			}
			Subscribers.Add(subscriber);
		}

		public void RemoveSubscriber (ISubscriber subscriber) {
			Subscribers.Remove(subscriber);
		}

		/// <summary>
		/// Calls Reaction on every subscriber in the order they were added.
		/// </summary>
		public void Event (Message message, params object [] parameters) {
			for (int i = 0; i < Subscribers.Count; i++) {
				Subscribers [i].Reaction(message, parameters);
			}
		}

		public void Reaction (Message message, params object [] parameters) {
			
		}



		/// <summary>
		/// DontDestroyOnLoad keeps the loader and its loaded bundles alive across the scene changes
		/// that LoadScene starts.
		/// </summary>
		private void Awake () {
			SaveInstance();
			DontDestroyOnLoad(this);
		}

		private void OnDestroy () {
			DeleteInstance();
		}

		/// <summary>
		/// The dictionary must exist before Loading starts, because Loading writes into it as each
		/// bundle finishes.
		/// </summary>
		private void Start () {
			dictionary = new Dictionary<AssetBundleType, AssetBundleData>();

			StartCoroutine(Loading());

			AddSubscriber(StaticType.UI.Instance());

			CheckComplete();
		}

		private void CheckComplete () {
			float sumProgress = SummaryProgress;
		}

		/// <summary>
		/// Bundles are handled one at a time: a bundle missing on disk waits for its download
		/// before the next one is tried. Each entry is registered even if both sources failed, and
		/// the getters then check Loaded.
		/// </summary>
		private IEnumerator Loading () {
			for (int i = 0; i < bundles.Length; i++) {
				bundles [i].Bundle = LoadFromFile(bundles [i].Path);
				if (bundles [i].Bundle == null) {
					yield return StartCoroutine(LoadFromServer(bundles [i]));
				}
				dictionary [bundles [i].Type] = bundles [i];
			}

			CheckComplete();
		}

		private string ToStringDict (Dictionary<string, string> dictionary) {
			string temp = "";
			foreach (var item in dictionary) {
				temp += item.Key + ": " + item.Value + "\n";
			}
			return temp;
		}

		/// <summary>
		/// Polls once per frame while the request runs. Negative readings are skipped and the
		/// previous Progress is kept.
		/// </summary>
		private IEnumerator Progress (AssetBundleData bundleData, UnityWebRequest request) {
			while (request.isDone == false)
			{
				yield return null;
				if (request.downloadProgress < 0) {
					continue;
				}
				bundleData.Progress = request.downloadProgress;

				Debug.LogFormat("{0}: {1}", bundleData.Type.ToString(), ((int)(bundleData.Progress * 100)) + "%");
			}
			// Set to 1 once the request is done, whatever the outcome, so SummaryProgress counts
			// the bundle as finished.
			bundleData.Progress = 1f;
			Debug.LogFormat("{0}: {1}", bundleData.Type.ToString(), ((int)(bundleData.Progress * 100)) + "%");
		}

		private IEnumerator LoadFromServer (AssetBundleData bundleData) {
			// The platform segment of the URL comes from DevelopmentInfo. Without it, the bundle
			// is left unset.
			if (StaticType.DevelopmentInfo.Exists() == false) {
				Debug.LogErrorFormat(this, "Put 'DevelopmentData' into 'SystemInstantiator' folder! {0}", name);
				yield break;
			}


			yield return null;
			// Example: url 'base', bundleVersion 3, Platform 'Android' and Path 'ui' give
			// 'base/3/Android/ui'.
			string fullUrl = url + "/" + bundleVersion + "/" + StaticType.DevelopmentInfo.Instance <IDevelopmentInfo>().Platform + "/" + bundleData.Path;

			// Passing bundleData.Version lets Unity's bundle cache reuse a stored copy of that
			// version. A CRC of 0 skips the checksum check.
			UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(fullUrl, bundleData.Version, 0);

			if (debug) {
				Debug.LogErrorFormat("Try to load asset from server '{0}', '{1}'", bundleData.Type, fullUrl);
			}


			// Started before sending and not awaited, so progress is tracked while this coroutine
			// waits on the request.
			StartCoroutine(Progress(bundleData, request));

			yield return request.SendWebRequest();

			if (request.isNetworkError) {
				Debug.LogErrorFormat("Network Error on load '{0}' from '{1}' is '{2}'", bundleData.Type, fullUrl, request.error);
			}

			if (request.isHttpError) {
				Debug.LogErrorFormat("HTTP Error on load '{0}' from '{1}' is '{2}'", bundleData.Type, fullUrl, request.error);
			}

			// The errors above are only logged. The content is read anyway, and a null bundle is
			// stored as it is.
			AssetBundle assetBundle = DownloadHandlerAssetBundle.GetContent(request);
			if (assetBundle == null) {
				Debug.LogErrorFormat("Bundle is null on load '{0}' from '{1}' is '{2}'", bundleData.Type, fullUrl, "!");
			}
			bundleData.Bundle = assetBundle;

			CheckComplete();



			if (debug) {
				Debug.LogErrorFormat("Loading done! asset from server '{0}', '{1}'".FormatString("color:green"), bundleData.Type, fullUrl);
			}
		}
		
		/// <summary>
		/// An empty path returns null, which sends Loading on to the server. In the editor the file
		/// is read from StreamingAssets; in a build it is read from an 'assetbundles' folder under
		/// persistentDataPath.
		/// </summary>
		private AssetBundle LoadFromFile (string path) {
			if (path.IsNullOrEmpty()) {
				return null;
			}

			string fullPath = Path.Combine(Application.persistentDataPath, "assetbundles");

			if (Application.isEditor) {
				fullPath = Application.streamingAssetsPath;
			}

			fullPath = Path.Combine(fullPath, path);

			if (debug) {
				Debug.LogErrorFormat("Try to load from file '{0}': '{1}'", path, fullPath);
			}

			return AssetBundle.LoadFromFile(fullPath);
		}



		public void LoadScene (AssetBundleType type, string scene) {
			if (dictionary == null) {
				Debug.LogError("Dicionary is null");
				return;
			}

			AssetBundleData data = null;
			if (dictionary.TryGetValue(type, out data) == false) {
				Debug.LogWarningFormat("Bundles data '{0}' is not found!", type);
				return;
			}

			if (data.Loaded == false) {
				Debug.LogErrorFormat("Bundles data '{0}' is not loaded yet!", type);
				return;
			}



			// Every scene path in the bundle is logged before the name is checked against the
			// list.
			List <string> list = data.Bundle.GetAllScenePaths().ToList();
			for (int i = 0; i < list.Count; i++) {
				Debug.LogFormat(this, "[{0}]: {1}", i, list [i]);
			}
			// Expands a bare name into the bundle's scene path: 'Menu' with Extension 'unity'
			// becomes 'Assets/CyreLor/_Scenes/Menu.unity'.
			scene = "Assets/CyreLor/_Scenes/" + scene + "." + data.Extension;

			if (list.Contains(scene) == false) {
				Debug.LogErrorFormat("Bundle '{0}' does not contain scene '{1}'!", type, scene);
				return;
			}

			SceneManager.LoadSceneAsync(scene);
		}
		/// <summary>
		/// Same checks as LoadScene, but the caller gives the exact scene path as stored in the
		/// bundle.
		/// </summary>
		public void LoadSceneFullPath (AssetBundleType type, string scene) {
			if (dictionary == null) {
				Debug.LogError("Dicionary is null");
				return;
			}

			AssetBundleData data = null;
			if (dictionary.TryGetValue(type, out data) == false) {
				Debug.LogWarningFormat("Bundles data '{0}' is not found!", type);
				return;
			}

			if (data.Loaded == false) {
				Debug.LogErrorFormat("Bundles data '{0}' is not loaded yet!", type);
				return;
			}



			List <string> list = data.Bundle.GetAllScenePaths().ToList();
			for (int i = 0; i < list.Count; i++) {
				Debug.LogFormat(this, "[{0}]: {1}", i, list [i]);
			}

			if (list.Contains(scene) == false) {
				Debug.LogErrorFormat("Bundle '{0}' does not contain scene '{1}'!", type, scene);
				return;
			}

			SceneManager.LoadSceneAsync(scene);
		}

		/// <summary>
		/// Returns null when the dictionary or the entry is missing, or when the entry is not
		/// loaded.
		/// </summary>
		public string[] GetAllScenesPath (AssetBundleType type) {
			if (dictionary == null) {
				Debug.LogError("Dicionary is null");
				return null;
			}

			AssetBundleData data = null;
			if (dictionary.TryGetValue(type, out data) == false) {
				Debug.LogWarningFormat("Bundles data '{0}' is not found!", type);
				return null;
			}

			if (data.Loaded == false) {
				Debug.LogErrorFormat("Bundles data '{0}' is not loaded yet!", type);
				return null;
			}


		
			return data.Bundle.GetAllScenePaths();
		}

		/// <summary>
		/// Loads every asset of type T in the bundle, with the same null results as
		/// GetAllScenesPath.
		/// </summary>
		public T[] GetAll <T> (AssetBundleType type) where T : UnityEngine.Object {
			if (dictionary == null) {
				Debug.LogError("Dicionary is null");
				return null;
			}

			AssetBundleData data = null;
			if (dictionary.TryGetValue(type, out data) == false) {
				Debug.LogWarningFormat("Bundles data '{0}' is not found!", type);
				return null;
			}

			if (data.Loaded == false) {
				Debug.LogErrorFormat("Bundles data '{0}' is not loaded yet!", type);
				return null;
			}


			if (debug) {
				Debug.LogErrorFormat("Try to loadAll '{0}'", type);
			}

			return data.Bundle.LoadAllAssets <T>();
		}

		public T Get <T> (AssetBundleType type, string path) where T : UnityEngine.Object {
			if (dictionary == null) {
				Debug.LogError("Dicionary is null");
				return null;
			}

			AssetBundleData data = null;
			if (dictionary.TryGetValue(type, out data) == false) {
				Debug.LogWarningFormat("Bundles data '{0}' is not found!", type);
				return null;
			}

			if (data.Loaded == false) {
				Debug.LogErrorFormat("Bundles data '{0}' is not loaded yet!", type);
				return null;
			}

			// Only the caller's path is lowercased; AdditionalPath and Extension are used as
			// stored. Example: 'items/', 'Sword' and '.prefab' give
			// 'assets/cyrelor/_assetbundles/items/sword.prefab'.
			string fullPath = "assets/cyrelor/_assetbundles/" + data.AdditionalPath + path.ToLower() + data.Extension;
			if (debug) {
				Debug.LogErrorFormat("Try to load '{0}': '{1}'", type, fullPath);
			}

			return data.Bundle.LoadAsset <T>(fullPath);
			
		}
	}
}
