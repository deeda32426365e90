using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// An item in the level that the player takes by interacting with it.
	/// </summary>
	public class Pickup : InteractiveObject
	{
		[SettingsID(typeof(InventoryItemSettings))]
		[SerializeField] private string m_ItemID;

		public string ItemID => m_ItemID;
		public InventoryItemSettings Settings => SettingsManager.GetSettings<InventoryItemSettings>(m_ItemID);

		protected override void OnInteraction(Agent agent)
		{
			base.OnInteraction(agent);

			GameplayDirector.Player.TakeItem(this);
		}
	}
}
