/*
 * Disables the director's security whenever this object is interacted with.
 */
namespace Game.Gameplay
{
	public class SecurityControlInteractiveObject : InteractiveObject
	{
		protected override void OnInteraction(Agent agent)
		{
			base.OnInteraction(agent);

			GameplayDirector.DisableSecurity();
		}
	}
}
