namespace Game.Gameplay
{
	/// <summary>
	/// The level's exit: usable once enough wishes are fulfilled, it finishes the game.
	/// </summary>
	public class ExitInteractiveObject : InteractiveObject
	{
		protected override void OnInteraction(Agent agent)
		{
			base.OnInteraction(agent);

			(GameplayDirector.Scene as GameScene).FinishGame(EExitGameReason.ExitReached, success: true);
		}
	}
}
