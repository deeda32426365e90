using System;
using UnityEngine;

namespace Game.Settings
{
	[Serializable]
	public class ItemSettings
	{
		public string ID;
		public int NameID;
		// No art ships with the scripts: every item shows a blank sprite.
		[NonSerialized] public Sprite Icon = new Sprite();
	}

	[Serializable]
	public class InventoryItemSettings : ItemSettings
	{
	}

	[Serializable]
	public class IAPItemSettings : ItemSettings
	{
		public int DescriptionID;
	}
}
