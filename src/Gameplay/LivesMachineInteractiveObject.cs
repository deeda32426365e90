/*
 * Vending machine variant that sells extra lives. Only a player with fewer lives than the maximum
 * may use it. Interaction opens an OfferView in a coroutine and waits for the result. A life is
 * added either through the add result or through a purchase the player could afford. Once lives
 * reach the maximum, the machine plays its despawn sound and effect and deactivates itself. A
 * player respawn message reactivates it, and that subscription is made at initialization and
 * removed at deinitialization.
 */
using Game.GUI;
using Game.Localization;
using System.Collections;
using UnityEngine;

namespace Game.Gameplay
{
	public class LivesMachineInteractiveObject : VendingMachineInteractiveObject
	{
		[SerializeField] private GameplayEffect m_DespawnEffect;
		[SerializeField] private AudioClip m_DespawnSound;
		[SerializeField] private AudioClip m_LifeAddedSound;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			Messages.Subscribe(Message.MessageID.Player.Respawned, this, OnPlayerRespawned);
		}

		protected override void OnDeinitialized()
		{
			base.OnDeinitialized();

			Messages.Unsubscribe(Message.MessageID.Player.Respawned, this, OnPlayerRespawned);
		}

		protected override void OnInteraction(Agent agent)
		{
			base.OnInteraction(agent);
			StartCoroutine(MakeOffer_Coroutine(agent));
		}

		protected override bool OnCanInteract(Agent agent)
		{
			if (!base.OnCanInteract(agent))
			{
				return false;
			}

			var player = agent as Player;
			if (player == null)
			{
				return false;
			}

			return agent.GameplayDirector.Lives < agent.GameplayDirector.MaxLives;
		}

		private void OnPlayerRespawned(object sender, object data)
		{
			SetActive(true);
		}

		private IEnumerator MakeOffer_Coroutine(Agent agent)
		{
			var view = GameplayDirector.Scene.Frontend.Show<OfferView>();
			var description = LocalizationManager.GetText(1104);

			var player = (agent as Player);
			// Affordability is decided once before the offer is shown, and the same value both
			// sets the view's buy option and later gates payment.
			var canBuy = HasRequiredItems(player);

			view.Show(Icon, ItemNameTextID, description, RequiredItemID, ItemsRequired, canBuy);

			// wait for action
			while (view.Result == OfferView.EResultType.Active)
			{
				yield return null;
			}

			// wait for transition
			view.Close();
			// The single yielded frame lets the view's close transition start before the result is
			// acted on.
			yield return null;

			var success = false;

			// The add result grants a life without taking any payment.
			if (view.Result == OfferView.EResultType.FinishedAdd)
			{
				success = true;
			}
			else if ((view.Result == OfferView.EResultType.FinishedBought) && canBuy)
			{
				success = true;
				ProcessPayment(player);
			}

			if (success)
			{
				GameplayDirector.AddLife();
				GameplayDirector.AudioManager.Interactives.PlayOneShot(m_LifeAddedSound);

				// The machine stays available while there is still room for another life.
				if (GameplayDirector.Lives < GameplayDirector.MaxLives)
				{
					yield break;
				}

				Despawn();
				yield return null;

				// Deactivation happens one frame after the despawn effect and sound are started.
				SetActive(false);
			}
		}

		private void Despawn()
		{
			GameplayDirector.AudioManager.Interactives.PlayOneShot(m_DespawnSound);

			var effect = GameplayDirector.EffectManager.GetEffect(m_DespawnEffect);
			if (effect != null)
			{
				effect.Activate(Position);
			}
		}
	}
}
