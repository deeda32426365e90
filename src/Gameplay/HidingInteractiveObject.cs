/*
 * Lets the player hide inside this object and shows a marker when it is close enough to use. The
 * first interaction parents the player's camera to the camera holder, sends the enter message and
 * registers the hiding place with the player. While occupied, any further interaction asks the
 * player to leave. Leaving runs through the IHidingPlace interface, which restores the camera and
 * the holder's rotation. Each frame a child HidingMark is shown only while the hiding place is
 * empty and the player is within m_MarkDistance.
 */
using Game.Gameplay.Message;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
	public class HidingInteractiveObject : AnimatedInteractiveObject, IEnterableObject, IHidingPlace
	{
		[Header("Hiding Object")]
		[SerializeField] private Transform m_CameraHolder;
		[SerializeField] private FloatRange m_VerticalLookMax;

		private Player m_Player;
		private bool m_IsPlayerInside;

		/// <summary>
		/// Captured at initialization and written back in Leave, so rotation applied to the holder
		/// while hidden does not carry over to the next entry.
		/// </summary>
		private Quaternion m_OriginalRotation;

		private HidingMark m_Mark;
		[Header("Mark")]
		[SerializeField] private float m_MarkDistance = 10;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_OriginalRotation = m_CameraHolder.rotation;

			m_Mark = GetComponentInChildren<HidingMark>();
			if (m_Mark != null)
			{
				m_Mark.Initialize();
			}
		}

		protected override void OnInteraction(Agent agent)
		{
			base.OnInteraction(agent);

			// m_Player doubles as the occupancy flag: null means empty, so an interaction either
			// enters or asks to leave.
			if (m_Player == null)
			{
				m_Player = agent as Player;
				m_Player.SetCameraParent(m_CameraHolder, 0);
				Use();
				m_Player.UseHidingPlace(this);
				m_IsPlayerInside = true;
			}
			else
			{
				m_Player.LeaveHidingPlace(this);
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (m_Mark == null)
			{
				return;
			}

			if (GameplayDirector == null)
			{
				return;
			}

			if (m_IsPlayerInside)
			{
				m_Mark.Hide();
				return;
			}

			// Strict comparison: with m_MarkDistance 10, a player 12 units away hides the mark and
			// one exactly 10 units away shows it.
			var distance = (GameplayDirector.Player.Position - Position).magnitude;
			if (distance > m_MarkDistance)
			{
				m_Mark.Hide();
				return;
			}

			m_Mark.Show();
		}

		bool IEnterableObject.IsPlayerInside => m_IsPlayerInside;
		bool IEnterableObject.CanMove => false;
		Transform IEnterableObject.Transform => transform;
		Transform IEnterableObject.CameraHolder => m_CameraHolder;
		FloatRange IEnterableObject.VerticalLookMax => m_VerticalLookMax;

		void IEnterableObject.Exit(Player player)
		{
			player.LeaveHidingPlace(this);
		}

		void IHidingPlace.Use()
		{
			Use();
		}

		void IHidingPlace.Leave()
		{
			Leave();
		}

		Player IHidingPlace.Player => m_Player;
		bool IHidingPlace.IsInvisibleAfterEnter => false;
		bool IHidingPlace.CanMove => false;
		bool IHidingPlace.CanUse => true;

		private void Use()
		{
			Messages.Send(MessageID.HidingPlace.PlayerEnter, this);
		}

		private void Leave()
		{
			// Kept in a local because m_Player is cleared below, yet the final leave message still
			// needs the player.
			var player = m_Player;
			player.ReturnCamera();
			// Turning the player to the holder's forward before its rotation is reset makes the
			// player leave facing the way the hidden view pointed.
			player.transform.forward = m_CameraHolder.forward;

			m_Player = null;
			m_CameraHolder.rotation = m_OriginalRotation;
			m_IsPlayerInside = false;

			Messages.Send(MessageID.HidingPlace.PlayerLeave, this);
			Messages.Send(MessageID.InteractiveObject.Leave, this, player);
		}
	}
}
