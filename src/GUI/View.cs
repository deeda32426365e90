namespace Game.GUI
{
    /// <summary>
    /// A screen of the Frontend: Show opens it, Close closes it; each does nothing twice.
    /// </summary>
    public class View : GUIBehaviour
    {
        public bool IsOpen { get; private set; }

        public void Show()
        {
            if (IsOpen)
                return;

            IsOpen = true;
            SetActive(true);
            OnOpen();
        }

        public void Close()
        {
            if (!IsOpen)
                return;

            IsOpen = false;
            OnClose();
            SetActive(false);
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }
    }
}
