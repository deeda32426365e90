using Game.Gameplay;

namespace Game.GUI
{
    /// <summary>
    /// Base of the Frontend's parts: the Frontend initializes each one once.
    /// </summary>
    public class GUIBehaviour : BaseBehaviour
    {
        public bool IsInitialized { get; private set; }

        protected Frontend Frontend { get; private set; }

        public void Initialize()
        {
            if (IsInitialized)
                return;

            Frontend = GetComponentInParent<Frontend>();
            OnInitialize();
            IsInitialized = true;
        }

        public void Deinitialize()
        {
            if (!IsInitialized)
                return;

            OnDeinitialize();
            IsInitialized = false;
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnDeinitialize()
        {
        }
    }
}
