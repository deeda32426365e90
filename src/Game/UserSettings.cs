using UnityEngine;

namespace Game
{
	/// <summary>
	/// The player's own settings, kept in PlayerPrefs across starts.
	/// </summary>
	public static class UserSettings
	{
		private const string INVENTORY_TUTORIAL_DONE = "InventoryTutorialDone";

		public static bool GetIsInventoryTutorialDone()
		{
			return PlayerPrefs.GetInt(INVENTORY_TUTORIAL_DONE) != 0;
		}

		public static void SetIsInventoryTutorialDone(bool isDone)
		{
			PlayerPrefs.SetInt(INVENTORY_TUTORIAL_DONE, isDone ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
