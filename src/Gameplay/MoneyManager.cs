/*
 * Pools money objects. At start it makes one instance per wish list entry from randomly chosen
 * prefabs and shuffles them. It then hands them out to be dropped above a given pickup and takes
 * them back through Return. When the pool is empty a new instance is created rather than failing.
 * Each price can have a configured effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utilities;

namespace Game.Gameplay
{
    public class MoneyManager : GameplayManager
    {
        [SerializeField]
        private Money[]         m_Prefabs           = null;
        [SerializeField]
        private MoneyEffect[]   m_EffectPrefabs     = null;
        [SerializeField]
        private float           m_DropHeight        = 2.0F;
        /// <summary>
        /// Inactive instances ready for use; GetItem takes them from the end.
        /// </summary>
        private List<Money>     m_Cache             = new List<Money>(64);
        /// <summary>
        /// Instances handed out and not yet returned; ReturnToCache removes them again.
        /// </summary>
        private List<Money>     m_Used              = new List<Money>(64);

        [Serializable]
        private class MoneyEffect
        {
            public EPriceType       Price;
            public GameplayEffect   Effect;
        }

        public void Return(Money money)
        {
            ReturnToCache(money);
        }

        public void PlaceMoneyFor(Pickup pickup)
        {
            // Takes a money from the pool, drops it from above the pickup and plays the effect
            // for its price at the pickup's position. With no effect for that price nothing is
            // played.
            var money = GetItem();
            money.Position = pickup.Position + Vector3.up * m_DropHeight;
            money.SetActive(true);

            var effect = GameplayDirector.EffectManager.GetEffect(GetEffect(money));
            if (effect != null)
            {
                effect.Activate(pickup.Position, null);
            }
        }

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);
            PrecacheItems();
        }

        private void PrecacheItems()
        {
            var wishlistCount = GameplayDirector.Wishlist.Count;
            for (var i = 0; i < wishlistCount; i++)
            {
                ReturnToCache(CreateItem());
            }
            // GetItem takes from the end, so instances come out in this shuffled order.
            m_Cache.Shuffle();
        }

        private void ReturnToCache(Money money)
        {
            money.SetActive(false);
            // Precaching passes items that were never handed out; in that case Remove finds
            // nothing and returns false.
            m_Used.Remove(money);
            m_Cache.Add(money);
        }

        private Money GetItem()
        {
            // A negative index means the cache is empty, so a new instance is made instead.
            var lastIndex = m_Cache.GetLastIndex();
            Money money = null;
            if (lastIndex < 0)
            {
                money = CreateItem();
            }
            else
            {
                money = m_Cache[lastIndex];
                m_Cache.RemoveAt(lastIndex);
            }
            m_Used.Add(money);
            return money;
        }

        private Money CreateItem()
        {
            // A prefab is picked at random on each call, so an instance created on demand may be
            // of a different kind than the precached ones.
            var moneyPrefab = m_Prefabs.GetRandomElement();
            return Instantiate(moneyPrefab, transform);
        }

        private GameplayEffect GetEffect(Money money)
        {
            // Searches from the last entry backward, so when two entries share a price the later
            // one wins. Null entries are skipped.
            var length = m_EffectPrefabs.SafeCount();
            while (length-- > 0)
            {
                var item = m_EffectPrefabs[length];
                if (item == null)
                {
                    continue;
                }

                if (item.Price == money.Price)
                {
                    return item.Effect;
                }
            }

            return null;
        }
    }
}
