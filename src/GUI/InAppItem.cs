/*
 * One in-app purchase entry: it loads its settings by the serialized ID and fills the header and
 * description from localization. Its buy button shows either a clickable price or, with the button
 * disabled, one of two fixed localized labels. Each state setter first runs Initialize_Internal,
 * which does its work only once, so a state can be set before Unity initializes the component. A
 * click passes this item to BuyClick, and the listeners and callback are dropped on deinitialize.
 */
using UnityEngine;
using UnityEngine.UI;

using Game.Attributes;
using Game.Localization;
using Game.Settings;

namespace Game.GUI
{
    public class InAppItem : GUIBehaviour
    {
        [SettingsID(typeof(IAPItemSettings))]
        [SerializeField] private string       m_ItemID;

        /// <summary>
        /// Filled lazily by GetSettings; a null result is not cached, so it is looked up again on
        /// the next access.
        /// </summary>
        private IAPItemSettings m_Settings;

        private Button        m_ButtonBuy;
        private Text          m_TextBuy;

        private Text          m_TextHeader;
        private Text          m_TextDescription;
        /// <summary>
        /// Guards Initialize_Internal so the click listener is added only once; repeated calls
        /// would otherwise stack listeners and fire BuyClick several times per click.
        /// </summary>
        private bool          m_IsInitialized;

        public System.Action<InAppItem> BuyClick { get; set; }

        public IAPItemSettings Settings
        {
            get { return GetSettings(); }
        }

        public void SetOwnedState()
        {
            Initialize_Internal();

            m_TextBuy.text = LocalizationManager.GetText(1105);
            // Both are cleared so the button neither reacts nor looks pressable.
            m_ButtonBuy.enabled = false;
            m_ButtonBuy.interactable = false;
        }

        public void SetPriceState(string price)
        {
            Initialize_Internal();

            m_TextBuy.text = price;
            m_ButtonBuy.enabled = true;
            m_ButtonBuy.interactable = true;
        }

        public void SetLoadingState()
        {
            Initialize_Internal();

            m_TextBuy.text = LocalizationManager.GetText(1106);
            m_ButtonBuy.enabled = false;
            m_ButtonBuy.interactable = false;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            Initialize_Internal();
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            // The button is null if the item was never initialized.
            if (m_ButtonBuy != null)
            {
                m_ButtonBuy.onClick.RemoveAllListeners();
            }

            // Dropping the callback stops the owner from being called after teardown.
            BuyClick = null;
        }

        private void OnButtonBuyClicked()
        {
            // Passes itself so one handler shared by several items can tell which one was clicked.
            BuyClick.SafeInvoke(this);
        }

        private IAPItemSettings GetSettings()
        {
            if (m_Settings != null)
                return m_Settings;

            m_Settings = SettingsManager.GetSettings<IAPItemSettings>(m_ItemID);

            return m_Settings;
        }

        private void Initialize_Internal()
        {
            if (m_IsInitialized)
                return;

            m_TextHeader        = this.GetComponentInChildren<Text>("TextHeader", true);
            m_TextDescription   = this.GetComponentInChildren<Text>("TextDescription", true);
            m_ButtonBuy         = this.GetComponentInChildren<Button>("ButtonBuy", true);
            // The price label is looked up under the button rather than under the whole item.
            m_TextBuy           = m_ButtonBuy.GetComponentInChildren<Text>("TextPrice", true);

            // Reading Settings triggers the lazy load from SettingsManager.
            m_TextHeader.text = LocalizationManager.GetText(Settings.NameID);
            m_TextDescription.text = LocalizationManager.GetText(Settings.DescriptionID);
            m_ButtonBuy.onClick.AddListener(OnButtonBuyClicked);

            m_IsInitialized = true;
        }
    }
}
