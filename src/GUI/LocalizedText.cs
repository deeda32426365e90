using Game.Attributes;
using Game.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    /// <summary>
    /// Fills the Text beside it with the text of its ID.
    /// </summary>
    public class LocalizedText : GUIBehaviour
    {
        [LocalizeID]
        [SerializeField] private int m_TextID;

        public int TextID
        {
            get { return m_TextID; }
            set
            {
                m_TextID = value;
                GetComponent<Text>().text = LocalizationManager.GetText(value);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            if (m_TextID > 0)
                TextID = m_TextID;
        }
    }
}
