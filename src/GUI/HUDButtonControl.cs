using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    /// <summary>
    /// A button with an icon and a text; a click raises ButtonClicked.
    /// </summary>
    public class HUDButtonControl : HUDControl
    {
        private Button m_Button;
        private Image m_Icon;
        private Text m_Text;

        public event Action<HUDButtonControl> ButtonClicked;

        public Sprite Icon
        {
            set { m_Icon.sprite = value; }
        }

        public string Text
        {
            set { m_Text.text = value; }
        }

        public bool Interactable
        {
            set { m_Button.interactable = value; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_Button = GetComponent<Button>();
            m_Icon = this.GetComponentInChildren<Image>("Icon", true);
            m_Text = this.GetComponentInChildren<Text>("Text", true);
            m_Button.onClick.AddListener(OnButtonClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            m_Button.onClick.RemoveListener(OnButtonClicked);
        }

        private void OnButtonClicked()
        {
            if (ButtonClicked != null)
                ButtonClicked(this);
        }
    }
}
