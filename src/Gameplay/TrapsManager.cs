/*
 * Spawns traps from a pool keyed by prefab name and keeps a list of the traps currently out, so
 * DespawnAll can take them all back. On initialize it creates the pool and builds one instance of
 * each prefab, then returns it, so the pool starts with one of every kind. Each spawned trap gets
 * a Despawned callback that removes it from the list and clears the callback.
 */
using System.Collections.Generic;
using Utilities;
using UnityEngine;

namespace Game.Gameplay
{
    public class TrapsManager : GameplayManager
    {
        [SerializeField]
        private Trap[] m_Prefabs = null;

        private Cache m_Cache;
        private List<Trap> m_SpawnedTraps = new List<Trap>();

        public Trap SpawnTrap(Vector3 position)
        {
            var trap        = GetTrap();
            trap.Position   = position;
            trap.Despawned  = OnDespawned;
            trap.Spawn();
            m_SpawnedTraps.Add(trap);

            return trap;
        }

        public void DespawnAll()
        {
            var length = m_SpawnedTraps.SafeCount();
            // Iterates from the end, so entries that the Despawned callback removes do not shift
            // the ones still to be visited.
            while (length-- > 0)
            {
                m_SpawnedTraps[length].Despawn();
            }
        }

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);
            m_Cache = new Cache(CreateItem, 3);
            PreCacheItems();
        }

        private void OnDespawned(Trap trap)
        {
            m_SpawnedTraps.Remove(trap);
            // The callback is set again on the next SpawnTrap.
            trap.Despawned = null;
        }

        private ICacheableObject CreateItem(string itemID)
        {
            var prefab = GetPrefab(itemID);
            if (prefab == null)
            {
                return null;
            }

            var item = Instantiate(prefab, transform);
            // Each new instance is initialized with the director and starts inactive until it is
            // spawned.
            item.Initialize(GameplayDirector);
            item.SetActive(false);
            return item;
        }

        private Trap GetPrefab(string name)
        {
            var count = m_Prefabs.SafeLength();
            for (var i = 0; i < count; i++)
            {
                var item = m_Prefabs[i];
                if (item == null)
                {
                    continue;
                }

                // Matching is by the Unity object name, while GetTrap() asks by the prefab's ID.
                // The two must agree for a lookup to find a prefab.
                if (item.name == name)
                {
                    return item;
                }
            }
            return null;
        }

        private void PreCacheItems()
        {
            var count = m_Prefabs.SafeLength();
            for (var i = 0; i < count; i++)
            {
                // Getting and at once returning one of each kind leaves an instance of every
                // prefab in the pool.
                var item = m_Cache.Get(m_Prefabs[i].name) as Trap;
                item.ReturnToCache();
            }
        }

        private Trap GetTrap()
        {
            // An empty prefab list gives null.
            if (m_Prefabs.SafeLength() == 0)
            {
                return null;
            }

            return m_Cache.Get(m_Prefabs[0].ID) as Trap;
        }

        private Trap GetTrap(string trapID)
        {
            if (m_Prefabs.SafeLength() == 0)
            {
                return null;
            }

            return m_Cache.Get(trapID) as Trap;
        }
    }
}
