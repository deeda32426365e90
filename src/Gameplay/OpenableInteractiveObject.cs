/*
 * Door-like object whose open state lives entirely in an animator bool, "open" or "openBackward"
 * depending on m_IsBackward. IsOpen reads that bool back, so the animator is the only record of
 * the state. Each interaction toggles it, and it can optionally disable the collider for one
 * second. AI agents may only open closed doors. Reset closes the door silently. With
 * m_ControlOffMeshLink and an activation item, the navigation link stays disabled until the player
 * picks up that item.
 */
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
    public class OpenableInteractiveObject : AnimatedInteractiveObject
    {
        [Space][Header("Openable Interactive Object")]
        [SerializeField] private bool m_DisableCollider;
        [SerializeField] private bool m_IsBackward;
        [SerializeField] private AudioClip m_OpenSound;
        [SerializeField] private AudioClip m_CloseSound;
        [Header("AI Behaviour")]
        [SerializeField] private bool m_ControlOffMeshLink = false;

        private Collider m_Collider;
        private float m_ReactivationTime;
        private UnityEngine.AI.OffMeshLink m_OffMeshLink;

        public bool IsOpen => GetIsOpen();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Collider = GetComponent<Collider>();

            if (m_ControlOffMeshLink)
            {
                m_OffMeshLink = GetComponent<UnityEngine.AI.OffMeshLink>();
                // The link is only locked when an activation item exists; without one it is left
                // in whatever state it has.
                if (!ActivationItemID.IsNullOrEmpty())
                {
                    EnableOffMeshLink(false);
                    Messages.Subscribe(Message.MessageID.Player.InventoryItemTaken, this, OnPlayerInventoryItemTaken);
                }
            }
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();
            if (m_ControlOffMeshLink && !ActivationItemID.IsNullOrEmpty())
            {
                Messages.Unsubscribe(Message.MessageID.Player.InventoryItemTaken, this, OnPlayerInventoryItemTaken);
            }
        }

        protected override void OnInteraction(Agent agent)
        {
            if (m_DisableCollider)
            {
                m_Collider.enabled = false;
                // Reactivation is due one second after the interaction; OnUpdate re-enables the
                // collider once level time passes it.
                m_ReactivationTime = Time.timeSinceLevelLoad + 1f;
            }

            if (IsOpen)
            {
                Close();
            }
            else
            {
                Open();
            }
        }

        protected override bool CanBeUsedByAI(Agent agent)
        {
            if (!IsUsableByAI)
            {
                return false;
            }

            // AI can open a closed door but never close an open one.
            return !IsOpen;
        }

        protected override void OnReset()
        {
            base.OnReset();

            if (!IsOpen)
            {
                return;
            }

            // Reset closes silently; a door that is already closed is left alone.
            Close(true);
        }

        /// <summary>
        /// Opens without interaction checks or blockers, but still plays the open sound because it
        /// is not silent.
        /// </summary>
        public void ForceOpen()
        {
            if (IsOpen)
            {
                return;
            }

            Open(false);
        }

        public void ForceClose()
        {
            if (!IsOpen)
            {
                return;
            }

            Close(false);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Zero means no reactivation is pending; the value is cleared after re-enabling so
            // this runs only once per interaction.
            if (m_ReactivationTime > 0 && m_ReactivationTime < Time.timeSinceLevelLoad)
            {
                m_Collider.enabled = true;
                m_ReactivationTime = 0;
            }
        }

        private void OnPlayerInventoryItemTaken(object sender, object data)
        {
            var itemSettings = data as InventoryItemSettings;
            if (itemSettings == null)
            {
                return;
            }

            if (itemSettings.ID != ActivationItemID)
            {
                return;
            }

            EnableOffMeshLink(true);
            // Unsubscribing after the first matching item keeps the link enabled from then on.
            Messages.Unsubscribe(Message.MessageID.Player.InventoryItemTaken, this, OnPlayerInventoryItemTaken);
        }

        private void Open(bool silent = false)
        {
            SetAnimParam(GetParam(), true);

            if (silent)
            {
                return;
            }

            PlayOneShot(m_OpenSound);
        }

        private void Close(bool silent = false)
        {
            SetAnimParam(GetParam(), false);

            if (silent)
            {
                return;
            }

            PlayOneShot(m_CloseSound);
        }

        private string GetParam()
        {
            // Open, Close and GetIsOpen all use this same parameter, so writing and reading the
            // state stay consistent.
            return m_IsBackward ? "openBackward" : "open";
        }

        private bool GetIsOpen()
        {
            return GetBoolAnimParam(GetParam());
        }

        private void EnableOffMeshLink(bool enable)
        {
            if (m_OffMeshLink == null)
            {
                return;
            }
            
            m_OffMeshLink.enabled = enable;
        }
    }
}
