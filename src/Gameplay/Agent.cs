using UnityEngine;

namespace Game.Gameplay
{
	public class Agent : BaseBehaviour
	{
		[SerializeField] private Transform m_TargetPoint;

		public GameplayDirector GameplayDirector { get; private set; }
		public Vector3 Forward => transform.forward;
		public Vector3 TargetPosition => (m_TargetPoint != null) ? m_TargetPoint.position : Position;

		public void Initialize(GameplayDirector director)
		{
			GameplayDirector = director;
			OnInitialize();
		}

		protected virtual void OnInitialize()
		{
		}
	}
}
