using System.Collections;
using UnityEngine;

namespace Game.GUI
{
    /// <summary>
    /// Plays its tweens one after another.
    /// </summary>
    public class TweenSequence : MonoBehaviour
    {
        [SerializeField] private TweenBase[] m_Tweens;

        private Coroutine m_Coroutine;

        public void BeginSequence()
        {
            if (m_Coroutine != null)
                StopCoroutine(m_Coroutine);

            m_Coroutine = StartCoroutine(Sequence_Coroutine());
        }

        private IEnumerator Sequence_Coroutine()
        {
            foreach (var tween in m_Tweens)
            {
                tween.Begin();
                while (tween.isPlaying)
                    yield return null;
            }
        }
    }
}
