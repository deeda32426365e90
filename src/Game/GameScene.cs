using Game.GUI;
using Game.Gameplay;
using UnityEngine;

namespace Game
{
	public enum EExitGameReason
	{
		Exit,
		ExitReached,
		Caught,
	}

	/// <summary>
	/// The level's scene, started by Unity: it sets up the Frontend, then the GameplayDirector, then
	/// spawns the player, and it ends the level in FinishGame.
	/// </summary>
	public class GameScene : Scene
	{
		public bool IsFinished { get; private set; }
		public EExitGameReason ExitReason { get; private set; }
		public bool IsSuccess { get; private set; }

		public void FinishGame(EExitGameReason reason, bool success)
		{
			GameplayDirector.Pause(true);
			IsFinished = true;
			ExitReason = reason;
			IsSuccess = success;
			Debug.Log("Game finished: {0}, success: {1}".FormatWith(reason, success));
		}

		private void Start()
		{
			Frontend = FindObjectOfType<Frontend>();
			GameplayDirector = FindObjectOfType<GameplayDirector>();

			Frontend.Initialize(this);
			GameplayDirector.Initialize(this);
			GameplayDirector.SpawnPlayer();
		}

		/// <summary>
		/// Unloading the scene deinitializes both halves, so no handler stays on the message bus.
		/// </summary>
		private void OnDestroy()
		{
			if (GameplayDirector != null)
			{
				GameplayDirector.Deinitialize();
			}

			if (Frontend != null)
			{
				Frontend.Deinitialize();
			}
		}
	}
}
