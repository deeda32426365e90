namespace Game.Gameplay
{
	/// <summary>
	/// The marker over a hiding place.
	/// </summary>
	public class HidingMark : BaseBehaviour
	{
		public void Initialize()
		{
			Hide();
		}

		public void Show()
		{
			SetActive(true);
		}

		public void Hide()
		{
			SetActive(false);
		}
	}
}
