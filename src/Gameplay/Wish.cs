/*
 * One wanted item; picking it up crosses it off.
 */
using Game.Settings;

namespace Game.Gameplay
{
	public class Wish
	{
		public ItemSettings Item { get; private set; }

		public Wish(ItemSettings item)
		{
			Item = item;
		}
	}
}
