using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Settings
{
	/// <summary>
	/// Loads the game settings and every item's settings from Resources/Settings once, on first use.
	/// </summary>
	public class SettingsManager
	{
		[Serializable]
		private class SettingsData
		{
			public GameSettings GameSettings;
			public InventoryItemSettings[] InventoryItems;
			public IAPItemSettings[] IAPItems;
		}

		private static SettingsManager s_Instance;
		private readonly List<ItemSettings> m_Items = new List<ItemSettings>();

		public static SettingsManager Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new SettingsManager();
				}
				return s_Instance;
			}
		}

		public GameSettings GameSettings { get; private set; }

		private SettingsManager()
		{
			var data = JsonUtility.FromJson<SettingsData>(Resources.Load<TextAsset>("Settings").text);
			GameSettings = data.GameSettings;
			m_Items.AddRange(data.InventoryItems);
			m_Items.AddRange(data.IAPItems);
		}

		/// <summary>
		/// The entry of type T with that ID, or null.
		/// </summary>
		public static T GetSettings<T>(string id) where T : ItemSettings
		{
			foreach (var item in Instance.m_Items)
			{
				var settings = item as T;
				if (settings != null && settings.ID == id)
				{
					return settings;
				}
			}
			return null;
		}
	}
}
