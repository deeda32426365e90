using UnityEngine;

namespace Game.Gameplay
{
	public class BaseBehaviour : MonoBehaviour
	{
		public Vector3 Position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		protected virtual void OnUpdate()
		{
		}

		private void Update()
		{
			OnUpdate();
		}
	}
}
