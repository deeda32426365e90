using System;
using System.Collections;
using UnityEngine;

namespace Game.Gameplay
{
	[Serializable]
	public class GameplayEffectData
	{
		public GameplayEffect Effect;
		public Transform Position;
	}

	/// <summary>
	/// An effect played at a position; with a duration it ends by itself, else on Deactivate.
	/// </summary>
	public class GameplayEffect : BaseBehaviour
	{
		[SerializeField] private float m_Duration;

		public void Activate(Vector3 position, Transform parent = null)
		{
			if (parent != null)
			{
				transform.SetParent(parent);
			}

			Position = position;
			SetActive(true);

			if (m_Duration > 0)
			{
				StartCoroutine(Deactivate_Coroutine());
			}
		}

		public void Deactivate()
		{
			SetActive(false);
		}

		private IEnumerator Deactivate_Coroutine()
		{
			yield return new WaitForSeconds(m_Duration);
			Deactivate();
		}
	}
}
