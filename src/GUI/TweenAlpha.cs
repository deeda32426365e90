using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    /// <summary>
    /// Fades the alpha of the Graphic beside it.
    /// </summary>
    public class TweenAlpha : TweenBase
    {
        [SerializeField] private float m_From;
        [SerializeField] private float m_To = 1f;

        protected override void OnTween(float factor)
        {
            var graphic = GetComponent<Graphic>();
            if (graphic == null)
                return;

            var color = graphic.color;
            color.a = Mathf.Lerp(m_From, m_To, factor);
            graphic.color = color;
        }
    }
}
