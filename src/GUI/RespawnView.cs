/*
 * Fading overlay. Opening the view starts a fade-in tween, while Close only starts the fade-out.
 * The view actually closes on the first update after that tween reports done.
 */
using UnityEngine;

namespace Game.GUI
{
    public class RespawnView : View
    {
        private TweenAlpha    m_TweenFadeIn;
        private TweenAlpha    m_TweenFadeOut;
        
        /// <summary>
        /// This hides View.Close with new rather than overriding it. A call made through a View
        /// reference skips the fade and closes the view at once.
        /// </summary>
        public new void Close()
        {
            m_TweenFadeOut.Begin();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Tweens are told apart by MyTweenName. One named FadeIn and one named FadeOut must
            // both exist on this object, or the matching field stays null.
            var tweens = GetComponents<TweenAlpha>();
            foreach (var tween in tweens)
            {
                if (tween.MyTweenName == "FadeIn")
                {
                    m_TweenFadeIn = tween;
                }
                else if (tween.MyTweenName == "FadeOut")
                {
                    m_TweenFadeOut = tween;
                }
            }
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            m_TweenFadeIn.Begin();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (m_TweenFadeOut.isDone)
            {
                base.Close();
            }
        }
    }
}
