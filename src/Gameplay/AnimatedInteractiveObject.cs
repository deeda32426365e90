using UnityEngine;

namespace Game.Gameplay
{
	public class AnimatedInteractiveObject : InteractiveObject
	{
		private Animator m_Animator;

		protected override void OnInitialized()
		{
			base.OnInitialized();
			m_Animator = GetComponent<Animator>();
		}

		protected void SetAnimParam(string name, bool value)
		{
			m_Animator.SetBool(name, value);
		}

		protected bool GetBoolAnimParam(string name)
		{
			return m_Animator.GetBool(name);
		}
	}
}
