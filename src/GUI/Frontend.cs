using Game.Gameplay;
using UnityEngine;

namespace Game.GUI
{
    /// <summary>
    /// The canvas with the HUD and the views: it initializes every GUIBehaviour under it and
    /// opens one view at a time, with dialogs over it.
    /// </summary>
    public class Frontend : BaseBehaviour
    {
        private GUIBehaviour[] m_Behaviours = new GUIBehaviour[0];
        private View m_CurrentView;

        public AudioSource AudioSource { get; private set; }
        public Scene Scene { get; private set; }
        public GameplayDirector GameplayDirector => Scene.GameplayDirector;

        public void Initialize(Scene scene)
        {
            Scene = scene;
            AudioSource = GetComponent<AudioSource>();

            m_Behaviours = GetComponentsInChildren<GUIBehaviour>(true);
            foreach (var behaviour in m_Behaviours)
            {
                behaviour.Initialize();
            }
        }

        public void Deinitialize()
        {
            foreach (var behaviour in m_Behaviours)
            {
                behaviour.Deinitialize();
            }
        }

        public T Show<T>() where T : View
        {
            var view = GetComponentInChildren<T>(true);
            if (m_CurrentView != null && m_CurrentView != view)
            {
                m_CurrentView.Close();
            }

            m_CurrentView = view;
            view.Show();
            return view;
        }

        public T ShowDialog<T>() where T : View
        {
            var view = GetComponentInChildren<T>(true);
            view.Show();
            return view;
        }
    }
}
