/*
 * Pause screen that stops gameplay while it is open and shows the inventory and wish list
 * controls, hiding them again on close. The only listener wired up is on the back button, which
 * closes the view and so resumes gameplay.
 */
using Game.Gameplay;
using UnityEngine.UI;

namespace Game.GUI
{
    public class PauseView : View
    {
        private Button                  m_ButtonBack;
        private InventoryControl        m_Inventory;
        private HUDWishListControl      m_Wishlist;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_ButtonBack = this.GetComponentInChildren<Button>("ButtonBack");
            // The true argument lets the search find the inventory and wish list controls even
            // while their objects are inactive.
            m_Inventory  = GetComponentInChildren<InventoryControl>(true);
            m_Wishlist   = GetComponentInChildren<HUDWishListControl>(true);
            m_ButtonBack.onClick.AddListener(OnButtonBackClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            m_ButtonBack.onClick.RemoveAllListeners();
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            var director = Frontend.GameplayDirector;
            director.Pause(true);
            m_Inventory.Show();
            m_Wishlist.Show();
        }

        protected override void OnClose()
        {
            var director = Frontend.GameplayDirector;
            director.Pause(false);
            m_Inventory.Hide();
            m_Wishlist.Hide();
            base.OnClose();
        }

        private void OnButtonBackClicked()
        {
            Close();
        }

        private void OnButtonExitClicked()
        {
            var director = Frontend.GameplayDirector;
            director.Pause(false);
            (Frontend.Scene as GameScene).FinishGame(EExitGameReason.Exit, success: true);
        }
        
        private void OnMusicVolumeChanged(float value)
        {
            Frontend.GameplayDirector.MusicVolume = value;
        }
    }
}
