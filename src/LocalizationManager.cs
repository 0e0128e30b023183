using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, read from the TextAsset Resources/Strings: one "key=text" a line.
/// An unknown key gives the key back.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	private const string m_StringsPath = "Strings";

	private static LocalizationManager m_Instance = null;
	public static LocalizationManager Instance
	{
		get { return m_Instance; }
	}

	private Dictionary<string, string> m_Strings = new Dictionary<string, string>();

	void Awake()
	{
		m_Instance = this;

		TextAsset asset = Resources.Load(m_StringsPath, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			return;
		}

		foreach (string line in asset.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				m_Strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
			}
		}
	}

	public string GetString(string i_Key)
	{
		string text;
		return m_Strings.TryGetValue(i_Key, out text) ? text : i_Key;
	}
}
