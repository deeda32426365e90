using UnityEngine;

namespace Game.GUI
{
    /// <summary>
    /// Scales its transform from one scale to another.
    /// </summary>
    public class TweenTransforms : TweenBase
    {
        [SerializeField] private Vector3 m_From = Vector3.one;
        [SerializeField] private Vector3 m_To = Vector3.one;

        protected override void OnTween(float factor)
        {
            transform.localScale = Vector3.Lerp(m_From, m_To, factor);
        }
    }
}
