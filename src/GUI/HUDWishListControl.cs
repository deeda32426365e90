/*
 * Shows one grid entry per wish in the gameplay director's wish list. Entries are cloned from an
 * inactive child item when the player is initialized and refreshed each time the control is shown.
 * Entries are matched to wishes by list index, so m_Items must stay in wish list order. Wishes the
 * player no longer has are marked finished and moved to the end of the grid, after the open ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Game.Gameplay;
using Game.Gameplay.Message;

namespace Game.GUI
{
    public class HUDWishListControl : HUDControl
    {
        private WishListItemControl   m_Prefab;
        private GridLayoutGroup       m_Grid;
        /// <summary>
        /// Entries in wish list order; their grid sibling order may differ, but index matching
        /// relies only on this list.
        /// </summary>
        private List<WishListItemControl>    m_Items = new List<WishListItemControl>(16);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Passing true also finds inactive children, so the grid and the item can start
            // disabled.
            m_Grid = GetComponentInChildren<GridLayoutGroup>(true);
            m_Prefab = m_Grid.GetComponentInChildren<WishListItemControl>(true);
            m_Prefab.gameObject.SetActive(false);

            Messages.Subscribe(MessageID.Player.Initialized, this, OnPlayerInitialized);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            Messages.Unsubscribe(MessageID.Player.Initialized, this, OnPlayerInitialized);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Refreshed on every show, so finished marks follow the player's current remaining
            // wishes.
            GenerateWishlist();
        }

        private void OnPlayerInitialized(object sender, object data)
        {
            GameplayDirector gameplayDirector = Frontend.GameplayDirector;
            List<Wish> wishlist = gameplayDirector.Wishlist;

            // Items built here stand in wish list order, one per wish, and GenerateWishlist
            // finds each by its wish's index. Items from an earlier initialization are removed.
            foreach (WishListItemControl old in m_Items)
                Destroy(old.gameObject);
            m_Items.Clear();

            foreach(Wish wish in wishlist)
            {
                WishListItemControl item = Instantiate(m_Prefab, m_Grid.transform);
                // Initialize runs before Settings is assigned and the clone is activated.
                item.Initialize();
                item.gameObject.SetActive(true);
                item.Settings = wish.Item;

                m_Items.Add(item);
            }

            // Keeps the source item hidden so it never shows as an extra grid entry.
            m_Prefab.gameObject.SetActive(false);
        }

        private void GenerateWishlist()
        {
            GameplayDirector gd = Frontend.GameplayDirector;
            Player player = gd.Player;

            foreach (Wish wish in gd.Wishlist)
            {
                // Matches by the wish's index, so two wishes for the same item have one entry each.
                int index = gd.Wishlist.IndexOf(wish);
                // A wish beyond the built entries gets a new one appended; since indexes rise in
                // order, the list stays aligned with the wish list.
                WishListItemControl item = (index < m_Items.Count) ? m_Items[index] : null;

                if (item == null)
                {
                    item = Instantiate(m_Prefab, m_Grid.transform);
                    item.gameObject.SetActive(true);

                    item.Initialize();
                    item.Settings = wish.Item;

                    m_Items.Add(item);
                }

                // A wish missing from RemainingWishes counts as fulfilled, and moving its entry
                // last places it after the open entries in the grid's layout.
                if (player.RemainingWishes.Contains(wish) == false)
                {
                    item.IsFinished = true;
                    item.RectTransform.SetAsLastSibling();
                }
            }
        }
    }
}
