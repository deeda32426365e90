namespace Game.Gameplay
{
	public class Enemy : Agent
	{
	}
}
