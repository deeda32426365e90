namespace Game.GUI
{
    public class HUDControl : GUIBehaviour
    {
        public void Show()
        {
            SetActive(true);
            OnShow();
        }

        public void Hide()
        {
            SetActive(false);
        }

        protected virtual void OnShow()
        {
        }
    }
}
