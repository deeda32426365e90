using UnityEngine.UI;

namespace Game.GUI
{
    /// <summary>
    /// Asks whether to leave the level: Exit finishes the game, Back closes the dialog.
    /// </summary>
    public class ExitGameView : View
    {
        private Button m_ButtonBack;
        private Button m_ButtonExit;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_ButtonBack = this.GetComponentInChildren<Button>("ButtonBack");
            m_ButtonExit = this.GetComponentInChildren<Button>("ButtonExit");
            m_ButtonBack.onClick.AddListener(Close);
            m_ButtonExit.onClick.AddListener(OnButtonExitClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            m_ButtonBack.onClick.RemoveAllListeners();
            m_ButtonExit.onClick.RemoveAllListeners();
        }

        private void OnButtonExitClicked()
        {
            (Frontend.Scene as GameScene).FinishGame(EExitGameReason.Exit, success: true);
        }
    }
}
