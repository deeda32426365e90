using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// Sells for a number of one inventory item, taken from the player on payment.
	/// </summary>
	public class VendingMachineInteractiveObject : InteractiveObject
	{
		[SettingsID(typeof(InventoryItemSettings))]
		[SerializeField] private string m_RequiredItemID;
		[SerializeField] private int m_ItemsRequired;

		public string RequiredItemID => m_RequiredItemID;
		public int ItemsRequired => m_ItemsRequired;

		public bool HasRequiredItems(Player player)
		{
			return player.GetItemCount(m_RequiredItemID) >= m_ItemsRequired;
		}

		public void ProcessPayment(Player player)
		{
			player.RemoveInventoryItems(m_RequiredItemID, m_ItemsRequired);
		}
	}
}
