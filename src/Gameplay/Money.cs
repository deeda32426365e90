/*
 * Tags an object with a price tier set in the inspector.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public enum EPriceType
	{
		Low,
		Medium,
		High,
	}

	public class Money : BaseBehaviour
	{
		[SerializeField] private EPriceType m_Price;

		public EPriceType Price => m_Price;
	}
}
