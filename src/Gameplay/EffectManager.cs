using System.Collections.Generic;

namespace Game.Gameplay
{
	/// <summary>
	/// Pools effect instances per prefab; an inactive instance is idle and handed out again.
	/// </summary>
	public class EffectManager : GameplayManager
	{
		private readonly Dictionary<GameplayEffect, List<GameplayEffect>> m_Pools = new Dictionary<GameplayEffect, List<GameplayEffect>>();

		public GameplayEffect GetEffect(GameplayEffect prefab)
		{
			if (prefab == null)
			{
				return null;
			}

			List<GameplayEffect> pool;
			if (!m_Pools.TryGetValue(prefab, out pool))
			{
				pool = new List<GameplayEffect>();
				m_Pools[prefab] = pool;
			}

			var effect = pool.Find(item => !item.gameObject.activeSelf);
			if (effect == null)
			{
				effect = Instantiate(prefab, transform);
				effect.SetActive(false);
				pool.Add(effect);
			}
			return effect;
		}
	}
}
