/*
 * Serializable bundle descriptor. Location type, path, version, extension and extra path are set
 * in the inspector and read-only in code. Progress and Bundle can be set at runtime.
 */
using System;
using UnityEngine;

namespace CyreLor {
	/// <summary>
	/// Бандл: где лежит (файл или сервер), версия и загруженный бандл.
	/// </summary>
	[Serializable]
	public class AssetBundleData {
		[SerializeField]
		private AssetBundleType type;

		[SerializeField]
		private string path = "";

		[SerializeField]
		private uint version;

		[SerializeField]
		private string extension = "";

		[SerializeField]
		private string additionalPath = "";

		public AssetBundleType Type {
			get { return type; }
		}

		public string Path {
			get { return path; }
		}

		public uint Version {
			get { return version; }
		}

		public string Extension {
			get { return extension; }
		}

		public string AdditionalPath {
			get { return additionalPath; }
		}

		/// <summary>
		/// Прогресс загрузки 0..1.
		/// </summary>
		public float Progress { get; set; }

		public AssetBundle Bundle { get; set; }

		public bool Loaded {
			// Only an assigned Bundle counts as loaded; Progress alone does not.
			get { return Bundle != null; }
		}
	}
}
