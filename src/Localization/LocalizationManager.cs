/*
 * GetText loads the table on first use; an unknown ID gives "#" and the ID, for example "#42".
 * Each line is split at its first '='; lines without one, or starting with one, are skipped, and a
 * repeated ID keeps its last text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Localization
{
	/// <summary>
	/// Texts by ID, read once from Resources/Texts, one "ID=text" a line.
	/// </summary>
	public static class LocalizationManager
	{
		private static Dictionary<int, string> s_Texts;

		public static string GetText(int id)
		{
			if (s_Texts == null)
			{
				Load();
			}

			string text;
			return s_Texts.TryGetValue(id, out text) ? text : "#" + id;
		}

		private static void Load()
		{
			s_Texts = new Dictionary<int, string>();
			foreach (var line in Resources.Load<TextAsset>("Texts").text.Split('\n'))
			{
				var index = line.IndexOf('=');
				if (index > 0)
				{
					s_Texts[int.Parse(line.Substring(0, index))] = line.Substring(index + 1).Trim();
				}
			}
		}
	}
}
