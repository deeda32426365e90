/*
 * Drives one radar marker tied to a single target agent: it shows a contact label when activated
 * and afterwards the distance from the player to the target, refreshed every half second. HUDRadar
 * sets Target and must call Initialize_Internal before Activate or OnUpdate run, because both use
 * the cached text and player. Hiding either happens at once or plays each end tween in turn before
 * disabling the object, and activating again cancels a pending hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Game.Gameplay;
using Game.Localization;

namespace Game.GUI
{
    public class HUDRadarItem : HUDControl
    {
        [SerializeField] private TweenTransforms     m_TweenStart;
        [SerializeField] private TweenTransforms[]   m_TweenEnd;

        private Agent   m_Target;
        private Text    m_Text;
        private float   m_RangeTimer;
        private Player  m_Player;
        private string  m_ContactText;
        private Coroutine m_DeactivateCoroutine;

        public Agent Target
        {
            get { return m_Target; }
            set { SetTarget(value); }
        }

        public bool IsActive { get; private set; }

        public RectTransform RectTransform { get; private set; }

        /// <summary>
        /// Caches the RectTransform that HUDRadar reads for sizing, plus the label and the player,
        /// and sets the label from a fixed localization entry.
        /// </summary>
        public void Initialize_Internal(Player player)
        {
            RectTransform = GetComponent<RectTransform>();
            m_Text = GetComponentInChildren<Text>();
            m_Player = player;
            m_ContactText = LocalizationManager.GetText(6500);
            m_Text.text = m_ContactText;
        }

        public void Activate(bool isActive, bool force)
        {
            // IsActive changes at once, even while end tweens still play, so HUDRadar stops
            // repositioning this marker and will not hide it again.
            IsActive = isActive;

            if (isActive)
            {
                // A deactivation still playing its end tweens must not hide the marker later.
                if (m_DeactivateCoroutine != null)
                    StopCoroutine(m_DeactivateCoroutine);
                gameObject.SetActive(isActive);
                m_TweenStart.Begin();
                // Keeps the contact label for the first second before distance readings replace
                // it.
                m_RangeTimer = 1.0f;
                m_Text.text = m_ContactText;
            }
            else if (isActiveAndEnabled == false || force)
            {
                // An inactive object cannot run coroutines, and force asks to skip the end tweens.
                gameObject.SetActive(false);
            }
            else
            {
                m_DeactivateCoroutine = StartCoroutine(Deactivate_Coroutine());
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // After the first second the label switches to the distance and then refreshes every
            // 0.5 seconds.
            m_RangeTimer -= Time.deltaTime;

            if (m_RangeTimer > 0.0f)
                return;

            // The distance uses the agents' Position, while HUDRadar places the marker from
            // TargetPosition.
            float distance = Vector3.Distance(Target.Position, m_Player.Position);
            m_Text.text = "{0:0} m".FormatWith(distance);
            m_RangeTimer = 0.5f;
        }

        private void SetTarget(Agent agent)
        {
            m_Target = agent;
        }

        private IEnumerator Deactivate_Coroutine()
        {
            // Plays the end tweens strictly one after another, checking each frame until the
            // current one stops, then hides the object.
            for (int idx = 0; idx < m_TweenEnd.Length; ++idx)
            {
                TweenTransforms effect = m_TweenEnd[idx];
                effect.Begin();
                while (effect.isPlaying)
                    yield return null;
            }

            gameObject.SetActive(false);
        }
    }
}
