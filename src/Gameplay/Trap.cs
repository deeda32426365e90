using System;
using Utilities;

namespace Game.Gameplay
{
	/// <summary>
	/// A trap placed by the TrapsManager; despawning returns it to the cache that made it.
	/// </summary>
	public class Trap : BaseBehaviour, ICacheableObject
	{
		public Action<Trap> Despawned { get; set; }
		public string ID => name;

		public void Initialize(GameplayDirector director)
		{
		}

		public void Spawn()
		{
			SetActive(true);
		}

		public void Despawn()
		{
			SetActive(false);
			Despawned.SafeInvoke(this);
			ReturnToCache();
		}

		public void ReturnToCache()
		{
			Cache.Return(this);
		}
	}
}
