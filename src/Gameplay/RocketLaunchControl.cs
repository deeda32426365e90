/*
 * Once an interaction finishes, which requires FinishAfterActivation, runs a launch sequence. It
 * plays the countdown clips, then the launch voice and the explosion. It then sets "activate" on
 * the animator of the pickup whose settings ID equals BlockingItem, and after 6.8 seconds gives
 * that pickup to the player.
 */
using System.Collections;
using UnityEngine;

namespace Game.Gameplay
{
	public class RocketLaunchControl : AnimatedInteractiveObject
	{
		[SerializeField] private Sounds m_CountdownSounds;
		[SerializeField] private AudioClip m_LaunchVoice;
		[SerializeField] private AudioClip m_Explosion;

		protected override void OnInteractionFinished(Agent agent)
		{
			base.OnInteractionFinished(agent);

			StartCoroutine(StartLaunch_Coroutine());
		}

		private IEnumerator StartLaunch_Coroutine()
		{
			var pickup = GetPickup();
			var audio = GameplayDirector.AudioManager.Interactives;
			var delay = 0.25f;

			// Clips play from the last array entry to the first, each waiting its own length plus
			// 0.25 seconds; a 1-second clip waits 1.25 seconds.
			for (var idx = m_CountdownSounds.Clips.Length - 1; idx >= 0; idx--)
			{
				var clip = m_CountdownSounds.Clips[idx];
				audio.PlayOneShot(clip);
				yield return new WaitForSeconds(clip.length + delay);
			}

			audio.PlayOneShot(m_LaunchVoice);
			yield return new WaitForSeconds(m_LaunchVoice.length);

			audio.PlayOneShot(m_Explosion);

			var animator = pickup.GetComponent<Animator>();
			animator.SetBool("activate", true);

			yield return new WaitForSeconds(6.8f);
			GameplayDirector.Player.TakeItem(pickup);
		}

		private Pickup GetPickup()
		{
			foreach (var item in GameplayDirector.Pickups)
			{
				if (BlockingItem == item.Settings.ID)
				{
					return item;
				}
			}

			return null;
		}
	}
}
