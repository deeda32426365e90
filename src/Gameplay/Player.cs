/*
 * Keeps the player's state for one level. OnInitialize copies the director's wish list and records
 * the camera's parent, its local pose and the spawn pose, which ReturnCamera and Spawn later
 * restore. TakeItem, called by a Pickup, crosses off the first remaining wish for that item, hides
 * the pickup, adds its settings to the inventory and sends the inventory and pickup messages. The
 * inventory is a list with repeats, so counts come from matching IDs.
 */
using System.Collections.Generic;
using Game.Gameplay.Message;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// The player: inventory, wishes, the item held last, the camera and the hiding place in use.
	/// </summary>
	public class Player : Agent
	{
		private readonly List<InventoryItemSettings> m_Inventory = new List<InventoryItemSettings>();

		private Transform m_Camera;
		private Transform m_CameraParent;
		private Vector3 m_CameraPosition;
		private Quaternion m_CameraRotation;
		private Vector3 m_SpawnPosition;
		private Quaternion m_SpawnRotation;

		public IList<InventoryItemSettings> Inventory => m_Inventory;
		public Pickup HoldingItem { get; private set; }
		public int WishesFulfilled { get; private set; }
		public List<Wish> RemainingWishes { get; private set; }
		public IHidingPlace HidingPlace { get; private set; }

		protected override void OnInitialize()
		{
			base.OnInitialize();
			// A copy, so crossing off wishes leaves the director's Wishlist whole.
			RemainingWishes = new List<Wish>(GameplayDirector.Wishlist);

			m_Camera = GetComponentInChildren<Camera>(true).transform;
			m_CameraParent = m_Camera.parent;
			m_CameraPosition = m_Camera.localPosition;
			m_CameraRotation = m_Camera.localRotation;

			m_SpawnPosition = Position;
			m_SpawnRotation = transform.rotation;
		}

		/// <summary>
		/// Puts the player back where the level placed it, out of the hiding place it is in.
		/// </summary>
		public void Spawn()
		{
			if (HidingPlace != null)
			{
				LeaveHidingPlace(HidingPlace);
			}

			Position = m_SpawnPosition;
			transform.rotation = m_SpawnRotation;
		}

		public bool HasInventoryItem(string itemID)
		{
			return GetItemCount(itemID) > 0;
		}

		public int GetItemCount(string itemID)
		{
			return m_Inventory.FindAll(item => item.ID == itemID).Count;
		}

		public void RemoveInventoryItems(string itemID, int count)
		{
			for (var i = 0; i < count; i++)
			{
				// Each pass removes one matching entry: with two held and a count of 3, the third
				// pass finds null and removes no matching item.
				m_Inventory.Remove(m_Inventory.Find(item => item.ID == itemID));
			}
		}

		public void PickupInventoryItem(InventoryItemSettings settings)
		{
			m_Inventory.Add(settings);
			Messages.Send(MessageID.Player.InventoryItemTaken, this, settings);
		}

		/// <summary>
		/// Collects the pickup: into the inventory, its wish fulfilled, and held as the last item.
		/// </summary>
		public void TakeItem(Pickup pickup)
		{
			// Only the first matching wish is crossed off, so two wishes for one item need two
			// pickups.
			var wish = RemainingWishes.Find(item => item.Item.ID == pickup.ItemID);
			if (wish != null)
			{
				RemainingWishes.Remove(wish);
				WishesFulfilled++;
			}

			HoldingItem = pickup;
			pickup.SetActive(false);
			PickupInventoryItem(pickup.Settings);
			Messages.Send(MessageID.Pickup.Collected, pickup, this);
		}

		public void SetCameraParent(Transform parent, int layer)
		{
			m_Camera.SetParent(parent, false);
			m_Camera.localPosition = Vector3.zero;
			m_Camera.localRotation = Quaternion.identity;
		}

		public void ReturnCamera()
		{
			m_Camera.SetParent(m_CameraParent, false);
			m_Camera.localPosition = m_CameraPosition;
			m_Camera.localRotation = m_CameraRotation;
		}

		public void UseHidingPlace(IHidingPlace place)
		{
			HidingPlace = place;
		}

		public void LeaveHidingPlace(IHidingPlace place)
		{
			// Cleared before Leave runs, so a Leave that reads Player.HidingPlace already sees
			// null.
			HidingPlace = null;
			place.Leave();
		}
	}
}
