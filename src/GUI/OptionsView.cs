/*
 * Options screen that pauses gameplay while open and edits two settings on the gameplay director.
 * Music volume is applied live on every slider move, and look sensitivity is applied once, when
 * the view closes. On open, the sensitivity slider's range comes from the settings for the current
 * control type, and both sliders are loaded from the director's current values. The ghost-mode and
 * HUD-visibility buttons are looked up but hidden, and the exit button opens an exit dialog
 * instead of leaving directly.
 */
using System.Collections.Generic;
using Game.Gameplay;
using Game.Settings;
using UnityEngine.UI;

namespace Game.GUI
{
    public class OptionsView : View
    {
        private Slider                      m_SliderLookSensitivity;
        private Slider                      m_MusicVolume;
        private Button                      m_ButtonBack;
        private Button                      m_ButtonExit;
        private Button                      m_ButtonGhostMode;
        private Button                      m_ButtonShowHUD;
        private SensitivitySettings         m_LookSensitivity;
        private List<HUDControl>            m_HUDControlsToHide = new List<HUDControl>(16);

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_SliderLookSensitivity = this.GetComponentInChildren<Slider>("SliderSensitivity");
            m_MusicVolume           = this.GetComponentInChildren<Slider>("SliderMusicVolume");
            m_ButtonBack            = this.GetComponentInChildren<Button>("ButtonBack");
            m_ButtonExit            = this.GetComponentInChildren<Button>("ButtonExit");
            m_ButtonGhostMode       = this.GetComponentInChildren<Button>("ButtonGhostMode");
            m_ButtonShowHUD         = this.GetComponentInChildren<Button>("ButtonHUDVisibility");

            m_ButtonBack.onClick.AddListener(OnButtonBackClicked);
            m_ButtonExit.onClick.AddListener(OnButtonExitClicked);
            m_MusicVolume.onValueChanged.AddListener(OnMusicVolumeChanged);

            // Both buttons are hidden at start-up and get no listeners here.
            m_ButtonGhostMode.gameObject.SetActive(false);
            m_ButtonShowHUD.gameObject.SetActive(false);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            m_ButtonBack.onClick.RemoveAllListeners();
            m_ButtonExit.onClick.RemoveAllListeners();
            m_MusicVolume.onValueChanged.RemoveAllListeners();
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            var director = Frontend.GameplayDirector;
            director.Pause(true);
            // Setting a Slider's value fires onValueChanged when the value changes, so
            // OnMusicVolumeChanged writes the same volume straight back to the director.
            m_MusicVolume.value     = director.MusicVolume;
            m_LookSensitivity       = director.GameSettings.GetLookSensitivity(director.ControlType);
            // The range is set before the value because a Slider clamps its value to the current
            // min and max. Setting the value first could cut off a stored sensitivity that lies
            // outside the old range.
            m_SliderLookSensitivity.minValue    = m_LookSensitivity.Range.Min;
            m_SliderLookSensitivity.maxValue    = m_LookSensitivity.Range.Max;
            m_SliderLookSensitivity.value       = director.LookSensitivity;
        }

        protected override void OnClose()
        {
            var director = Frontend.GameplayDirector;
            director.Pause(false);
            // Sensitivity is saved only here, so a change is kept whichever path closes the view.
            director.SetLookSensitivity(m_SliderLookSensitivity.value);
            base.OnClose();
        }

        private void OnButtonBackClicked()
        {
            Close();
        }

        private void OnButtonExitClicked()
        {
            Frontend.ShowDialog<ExitGameView>();
        }

        private void OnMusicVolumeChanged(float value)
        {
            Frontend.GameplayDirector.MusicVolume = value;
        }
    }
}
