/*
 * On interaction, plays an effect at m_EffectPosition and gives the interacting player the reward
 * inventory item.
 */
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
	public class PokerTableInteractiveObject : InteractiveObject
	{
		[SettingsID(typeof(InventoryItemSettings))]
		[SerializeField] private string m_RewardItemID;
		[SerializeField] private GameplayEffect m_Effect;
		[SerializeField] private Transform m_EffectPosition;

		private InventoryItemSettings m_ItemSettings;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			// The reward settings are looked up once here and the same instance is handed out on
			// every interaction.
			m_ItemSettings = SettingsManager.GetSettings<InventoryItemSettings>(m_RewardItemID);
		}

		protected override void OnInteraction(Agent agent)
		{
			base.OnInteraction(agent);

			var player = agent as Player;

			var effect = GameplayDirector.EffectManager.GetEffect(m_Effect);
			if (effect != null)
			{
				effect.Activate(m_EffectPosition.position);
			}

			player.PickupInventoryItem(m_ItemSettings);
		}
	}
}
