using UnityEngine;

namespace Game.GUI
{
    /// <summary>
    /// A tween that runs over its duration once begun; isDone holds after it has run to its end
    /// and clears when its object is switched off.
    /// </summary>
    public abstract class TweenBase : MonoBehaviour
    {
        [SerializeField] private string m_TweenName;
        [SerializeField] private float m_Duration = 1f;

        private float m_Time;

        public string MyTweenName => m_TweenName;
        public bool isPlaying { get; private set; }
        public bool isDone { get; private set; }

        public void Begin()
        {
            m_Time = 0f;
            isPlaying = true;
            isDone = false;
            OnTween(0f);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        protected abstract void OnTween(float factor);

        private void Update()
        {
            if (!isPlaying)
                return;

            m_Time += Time.deltaTime;
            var factor = Mathf.Clamp01(m_Time / m_Duration);
            OnTween(factor);

            if (factor < 1f)
                return;

            isPlaying = false;
            isDone = true;
        }

        private void OnDisable()
        {
            isPlaying = false;
            isDone = false;
        }
    }
}
