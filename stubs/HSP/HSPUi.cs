// Stands in for the platform SDK: the UI views (support pages and the web view) that the native
// layer would open; here the player shows what opened.
using System.Collections.Generic;
using UnityEngine;

public class HSPUiUri {
	internal string m_name;
	internal Dictionary<string, string> m_parameters = new Dictionary<string, string>();

	internal HSPUiUri(string name) {
		m_name = name;
	}

	public void SetParameter(string key, string value) {
		m_parameters[key] = value;
	}
}

public static class HSPUiFactory {
	public static HSPUiUri GetUiUri(string name) {
		return new HSPUiUri(name);
	}
}

public class HSPUiLauncher {
	private static HSPUiLauncher s_instance = new HSPUiLauncher();

	public static HSPUiLauncher GetInstance() { return s_instance; }

	/// <summary>
	/// Opens the named view: "webview" shows its "weburl" (titled by "_title"), a support view its
	/// page from the settings. False for a name it does not know or a web view with no URL.
	/// </summary>
	public bool Launch(HSPUiUri uri) {
		string url;
		if (uri.m_name == "webview") {
			if (!uri.m_parameters.TryGetValue("weburl", out url) || string.IsNullOrEmpty(url)) {
				return false;
			}
			string title;
			uri.m_parameters.TryGetValue("_title", out title);
			ConsolePlayer.ShowNative(string.Format("Web view ({0}): {1}", title, url));
			return true;
		}
		if (!uri.m_name.StartsWith("supports.") || !HSPPlatform.S.WebUrls.TryGetValue(uri.m_name, out url)) {
			return false;
		}
		ConsolePlayer.ShowNative(string.Format("{0}: {1}", uri.m_name, url));
		return true;
	}
}
