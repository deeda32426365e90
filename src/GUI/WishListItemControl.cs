using Game.Localization;
using Game.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    /// <summary>
    /// One wish in the wish list: the item's icon and name, and a mark once it is fulfilled.
    /// </summary>
    public class WishListItemControl : GUIBehaviour
    {
        private Text m_TextName;
        private Image m_Icon;
        private GameObject m_MarkFinished;
        private ItemSettings m_Settings;
        private bool m_IsFinished;

        public RectTransform RectTransform => transform as RectTransform;

        public ItemSettings Settings
        {
            get { return m_Settings; }
            set
            {
                m_Settings = value;
                m_TextName.text = LocalizationManager.GetText(value.NameID);
                m_Icon.sprite = value.Icon;
            }
        }

        public bool IsFinished
        {
            get { return m_IsFinished; }
            set
            {
                m_IsFinished = value;
                m_MarkFinished.SetActive(value);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_TextName = this.GetComponentInChildren<Text>("TextName", true);
            m_Icon = this.GetComponentInChildren<Image>("Icon", true);
            m_MarkFinished = this.GetComponentInChildren<Image>("ImageFinished", true).gameObject;
            m_MarkFinished.SetActive(false);
        }
    }
}
