/*
 * Base class for gameplay managers. Initialize stores the director before calling the subclass
 * hook, so overrides can already use GameplayDirector, and only then sets IsInitialized.
 */
namespace Game.Gameplay
{
    public abstract class GameplayManager : BaseBehaviour
    {
        protected GameplayDirector  GameplayDirector { get; private set; }
        protected bool              IsInitialized    { get; private set; }

        protected virtual void OnInitialize(GameplayDirector director)
        {
        }

        public void Initialize(GameplayDirector director)
        {
            GameplayDirector = director;
            OnInitialize(director);
            IsInitialized = true;
        }
    }
}
