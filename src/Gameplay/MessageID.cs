/*
 * Names the message IDs passed to Messages.Subscribe and Send; each value is its group and field
 * name joined by a dot, so no two groups share an ID.
 */
namespace Game.Gameplay.Message
{
	public static class MessageID
	{
		public static class Player
		{
			public const string Initialized = "Player.Initialized";
			public const string Spawned = "Player.Spawned";
			/// <summary>
			/// The director sends this after each respawn with the player as sender; Spawned goes
			/// out only from SpawnPlayer.
			/// </summary>
			public const string Respawned = "Player.Respawned";
			public const string InventoryItemTaken = "Player.InventoryItemTaken";
		}

		public static class Pickup
		{
			public const string Collected = "Pickup.Collected";
		}

		public static class Radar
		{
			public const string Contact = "Radar.Contact";
			public const string Disabled = "Radar.Disabled";
		}

		public static class Noise
		{
			public const string Appeared = "Noise.Appeared";
		}

		public static class InteractiveObject
		{
			public const string Activated = "InteractiveObject.Activated";
			public const string Leave = "InteractiveObject.Leave";
		}

		public static class HidingPlace
		{
			public const string PlayerEnter = "HidingPlace.PlayerEnter";
			public const string PlayerLeave = "HidingPlace.PlayerLeave";
		}
	}
}
