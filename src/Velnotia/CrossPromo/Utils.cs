using System.IO;
using UnityEngine;

namespace Velnotia.CrossPromo {
	/// <summary>
	/// Where the cross-promotion keeps its cache: the descriptor and one file per icon, in the
	/// app's persistent data folder.
	/// </summary>
	public static class Utils {
		private const string SETTINGS_FILE = "adsFull.json";

		public static bool ConfigFileExists() {
			return File.Exists(GetSettingsFilePath());
		}

		public static string GetSettingsFilePath() {
			return Path.Combine(Application.persistentDataPath, SETTINGS_FILE);
		}

		/// <summary>
		/// The icon is cached under its own file name.
		/// </summary>
		public static string GetImagePath(string iconUrl) {
			return Path.Combine(Application.persistentDataPath, Path.GetFileName(iconUrl));
		}
	}
}
