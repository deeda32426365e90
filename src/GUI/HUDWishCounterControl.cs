/*
 * Shows how many wishes the player has fulfilled against the minimum needed, refreshed on pickup
 * and spawn messages. Once the gameplay director reports the game can finish, it recolors its
 * texts and shows an exit icon. A click opens the pause view and, the first time, dismisses a
 * tutorial hint whose done state is kept in user settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Game.Gameplay;
using Game.Gameplay.Message;
using Game.Localization;

namespace Game.GUI
{
    public class HUDWishCounterControl : HUDControl, IPointerClickHandler
    {
        [SerializeField] private Color m_FinishedColor = Color.green;

        private Text         m_TextCurrent;
        private Text         m_TextMax;
        private TweenSequence     m_TweenSequence;
        private TweenTransforms   m_TweenTutorial;
        private Image        m_IconExit;

        /// <summary>
        /// Latch that applies the finished styling once; nothing here resets it.
        /// </summary>
        private bool         m_IsFinished;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_TextCurrent     = this.GetComponentInChildren<Text>("TextCurrent", false);
            m_TextMax         = this.GetComponentInChildren<Text>("TextMax", false);
            m_TweenSequence   = GetComponent<TweenSequence>();
            m_IconExit        = this.GetComponentInChildren<Image>("IconExit", true);
            m_TweenTutorial   = this.GetComponentInChildren<TweenTransforms>("ImageHint", true);

            // The hint is hidden by default and only shown and animated while the tutorial flag is
            // not set.
            m_TweenTutorial.gameObject.SetActive(false);

            if (!UserSettings.GetIsInventoryTutorialDone())
            {
                m_TweenTutorial.gameObject.SetActive(true);
                m_TweenTutorial.Begin();
            }

            Messages.Subscribe(MessageID.Pickup.Collected, this, OnPickupCollected);
            Messages.Subscribe(MessageID.Player.Spawned, this, OnPlayerSpawned);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            Messages.Unsubscribe(MessageID.Pickup.Collected, this, OnPickupCollected);
            Messages.Unsubscribe(MessageID.Player.Spawned, this, OnPlayerSpawned);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // The pause view opens on every click; the tutorial is cleared only while its tween
            // has not finished.
            Frontend.Show<PauseView>();

            if (m_TweenTutorial != null && m_TweenTutorial.isDone == false)
            {
                // The flag is saved first so the hint stays hidden the next time the control
                // initializes.
                UserSettings.SetIsInventoryTutorialDone(true);
                m_TweenTutorial.Stop();
                m_TweenTutorial.gameObject.SetActive(false);
            }
        }

        private void OnPickupCollected(object sender, object data)
        {
            GameplayDirector gpd = Frontend.GameplayDirector;
            // The count and its tween sequence update on every pickup, even after the finished
            // state has been reached.
            m_TextCurrent.text = gpd.Player.WishesFulfilled.ToString();
            m_TweenSequence.BeginSequence();

            if (Frontend.GameplayDirector.CanFinishGame() == false)
                return;

            if (m_IsFinished)
                return;

            m_IsFinished = true;
            // Without includeInactive, Unity returns only active texts, so inactive children keep
            // their color.
            Text[] texts = GetComponentsInChildren<Text>();

            for (int idx=0; idx<texts.Length; ++idx)
            {
                texts[idx].color = m_FinishedColor;
            }

            m_IconExit.gameObject.SetActive(true);
        }

        private void OnPlayerSpawned(object sender, object data)
        {
            GameplayDirector gpd = Frontend.GameplayDirector;
            m_TextCurrent.text = gpd.Player.WishesFulfilled.ToString();
            // Spawn is the only place here that fills in the maximum, so the counter shows it only
            // after a spawn message.
            m_TextMax.text = gpd.MinWishesToFulfill.ToString();
        }
    }
}
