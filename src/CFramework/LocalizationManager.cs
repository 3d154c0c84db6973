using System.Collections.Generic;
using UnityEngine;

namespace CFramework
{
	/// <summary>
	/// Strings per language from the text resource Localization/&lt;language&gt; (e.g.
	/// Assets/Resources/Localization/En.txt): one "key&lt;TAB&gt;value" a line, "\n" in a value for a
	/// line break; blank lines and lines starting with # are skipped. The font is the resource
	/// Localization/&lt;language&gt;Font.
	/// </summary>
	public class LocalizationManager : ILocalizationManager
	{
		private IAssetManager assetMgr;
		private eLanguage language;
		private Dictionary<string, string> strs;
		private Font font;

		public LocalizationManager(IAssetManager _assetMgr, eLanguage lang = eLanguage.En)
		{
			assetMgr = _assetMgr;
			language = lang;
		}

		public void Init()
		{
			SetLanguage(language);
		}

		public bool IsInited()
		{
			return strs != null;
		}

		public void Dispose()
		{
			strs = null;
			font = null;
		}

		public void SetLanguage(eLanguage t)
		{
			language = t;
			font = null;
			strs = new Dictionary<string, string>();
			TextAsset txt = assetMgr.LoadFromResource<TextAsset>(eAssetType.Localization, t.ToString());
			if (txt == null)
				return;
			foreach (string line in txt.text.Split('\n'))
			{
				string l = line.TrimEnd('\r');
				int tab = l.IndexOf('\t');
				if (tab <= 0 || l.StartsWith("#"))
					continue;
				strs[l.Substring(0, tab)] = l.Substring(tab + 1).Replace("\\n", "\n");
			}
		}

		/// <summary>
		/// A key without a string comes back as it is, with a warning.
		/// </summary>
		public string GetStr(string k)
		{
			string s;
			if (strs != null && strs.TryGetValue(k, out s))
				return s;
			Debug.LogWarning("No " + language + " string for key: " + k);
			return k;
		}

		public Font GetFont()
		{
			if (font == null)
				font = assetMgr.LoadFromResource<Font>(eAssetType.Localization, language + "Font");
			return font;
		}
	}
}
