/*
 * Holds the game's audio sources, found by child name, and runs coroutines that fade between
 * normal music, a chase track and a looping shaft background. A chase mutes normal music and plays
 * the first pursuit clip for half its length. It then loops the second clip until StopPursuit,
 * fades the chase out and, unless sneaking, fades normal music back to the stored volume. The
 * shaft background fades in or out on request through one coroutine handle, so a new request
 * cancels the previous fade. Initialize must run first, because the other methods use the sources
 * it looks up.
 */
using System.Collections;
using UnityEngine;

namespace Game.Gameplay
{
	public class AudioManager : GameplayManager
	{
		[SerializeField]
		private Sounds			m_PursuitSounds		= null;

		private float           m_MusicMaxVolume;
		private float           m_SneakingMaxValue;
		private float           m_ShaftMaxVolume;
		/// <summary>
		/// Volume chosen by the player. The fade back to normal music after a chase stops at this
		/// value.
		/// </summary>
		private float           m_MusicVolume;

		private Coroutine       m_StartSneakingCoroutine;
		private Coroutine       m_StopSneakingCoroutine;

		private Coroutine       m_ShaftBackgroundCoroutine;
		private Coroutine       m_PursuitCoroutine;
		private bool            m_IsPursuit;
		/// <summary>
		/// When this is set, the fade back to normal music after a chase is skipped.
		/// </summary>
		private bool            m_IsSneaking;

		public AudioSource	Music	            { get; private set; }
		public AudioSource	Footsteps	        { get; private set; }
		public AudioSource	Effects             { get; private set; }
		public AudioSource	Interactives        { get; private set; }
		public AudioSource	MusicPursuit        { get; private set; }
		public AudioSource  BackgroundShaft     { get; private set; }

		public float MusicVolume
		{
			get
			{
				return m_MusicVolume;
			}
			set
			{
				SetMusicVolume( value );
			}
		}

		public void ActivatePursuit()
		{
			// Repeated calls during a chase are ignored, and a pursuit still fading out is
			// stopped, so only one pursuit coroutine runs.
			if( m_IsPursuit ){
				return;
			}
			m_IsPursuit = true;
			if( m_PursuitCoroutine != null ){
				StopCoroutine( m_PursuitCoroutine );
			}
			m_PursuitCoroutine = StartCoroutine( PlayPursuit_Coroutine() );
		}

		/// <summary>
		/// This only clears the flag. The running pursuit coroutine sees the change on its next
		/// frame and starts its fade-out.
		/// </summary>
		public void StopPursuit()
		{
			m_IsPursuit = false;
		}

		public void MuteMusic()
		{
			Music.volume = 0;
		}

		public void EnableBackgroundShaft( bool enable )
		{
			if( enable ){
				BackgroundShaft.Play();
				if( m_ShaftBackgroundCoroutine != null ){
					StopCoroutine( m_ShaftBackgroundCoroutine );
				}
				m_ShaftBackgroundCoroutine = StartCoroutine( PlayShaftBackground_Coroutine() );
			}else{
				if( m_ShaftBackgroundCoroutine != null ){
					StopCoroutine( m_ShaftBackgroundCoroutine );
				}
				// Disabling fades from the current volume, so a fade-in that is cut short goes
				// down from whatever level it reached.
				m_ShaftBackgroundCoroutine = StartCoroutine( StopShaftBackground_Coroutine() );
			}
		}

		protected override void OnInitialize( GameplayDirector director )
		{
			base.OnInitialize( director );
			Music               = this.GetComponentInChildren<AudioSource>( "Music" );
			Footsteps           = this.GetComponentInChildren<AudioSource>( "Footsteps" );
			Effects             = this.GetComponentInChildren<AudioSource>( "Effects" );
			Interactives        = this.GetComponentInChildren<AudioSource>( "Interactives" );
			MusicPursuit        = this.GetComponentInChildren<AudioSource>( "MusicPursuit" );
			BackgroundShaft     = this.GetComponentInChildren<AudioSource>( "BackgroundShaft" );
			// MusicVolume reads the backing field, so these take whatever it holds now, which is 0
			// if the setter has not run yet.
			m_MusicMaxVolume    = MusicVolume;
			m_SneakingMaxValue  = MusicVolume;
			m_ShaftMaxVolume    = BackgroundShaft.volume;
			// The shaft source's authored volume becomes its fade-in target, and the source starts
			// silent.
			BackgroundShaft.volume = 0.0F;
		}

		private IEnumerator VolumeDown_Coroutine( AudioSource audio, float duration, float fromValue, float toValue )
		{
			// Speed is derived from the start volume, so a full fade to 0 takes duration seconds.
			// For example, from 0.8 over 0.5 s the step is 1.6 per second.
			var speed = fromValue / duration;
			audio.volume = fromValue;
			while( audio.volume > toValue ){
				audio.volume = Mathf.Max( audio.volume - speed * Time.deltaTime, 0 );
				yield return null;
			}
		}

		private IEnumerator VolumeUp_Coroutine( AudioSource audio, float duration, float fromValue, float toValue )
		{
			// Speed is derived from the target, so a fade from 0 takes duration seconds and a fade
			// starting part way up ends sooner. For example, going from 0.5 to 1 over 1 s takes
			// half a second.
			var speed = toValue / duration;
			audio.volume = fromValue;
			while( audio.volume < toValue ){
				audio.volume = Mathf.Min( audio.volume + speed * Time.deltaTime, toValue );
				yield return null;
			}
		}
        
		private void SetMusicVolume( float volume )
		{
			m_MusicVolume       = volume;
            // Normal music stays silent while a chase runs.
            Music.volume        = m_IsPursuit ? 0.0F : volume;
            MusicPursuit.volume = volume;
		}

		private IEnumerator PlayPursuit_Coroutine()
		{
			MuteMusic();
			
			// At least two pursuit clips are needed: the first is the intro and the second is the
			// loop.
			var clip                = m_PursuitSounds.Clips[0];
			MusicPursuit.volume     = m_MusicVolume;
			MusicPursuit.clip       = clip;
			MusicPursuit.loop       = false;
			MusicPursuit.Play();
			// The loop starts after half the intro's length, because calling Play with a new clip
			// on the same source cuts the intro off.
			yield return new WaitForSeconds( clip.length * 0.5F );
			clip                    = m_PursuitSounds.Clips[1];
			MusicPursuit.loop       = true;
			MusicPursuit.clip       = clip;
			MusicPursuit.Play();
			while( m_IsPursuit ){
				yield return null;
			}

			// Time.deltaTime is read once here and reused on every later frame. The rate of 0.5
			// per second therefore holds only while frame times stay close to that first one.
			var deltaTime   = Time.deltaTime;
			var volumeSpeed = 0.5F;
			while( MusicPursuit.volume > 0 ){
				MusicPursuit.volume -= deltaTime * volumeSpeed;
				yield return null;
			}
			MusicPursuit.Stop();
			// While sneaking, the normal music is left at 0 here.
			if( m_IsSneaking ){
				yield break;
			}

			while( Music.volume < m_MusicVolume ){
				Music.volume = Mathf.Min( Music.volume + deltaTime * volumeSpeed, m_MusicVolume );
				yield return null;
			}
		}

		private IEnumerator PlayShaftBackground_Coroutine( float scaleDuration = 1 )
		{
			if( !BackgroundShaft.isPlaying ){
				BackgroundShaft.Play();
			}

			yield return VolumeUp_Coroutine( BackgroundShaft, scaleDuration, BackgroundShaft.volume, m_ShaftMaxVolume );
			// Clearing the handle marks that no shaft fade is running.
			m_ShaftBackgroundCoroutine = null;
		}
        
		private IEnumerator StopShaftBackground_Coroutine( float scaleDuration = 0.5F )
		{
			yield return VolumeDown_Coroutine( BackgroundShaft, scaleDuration, BackgroundShaft.volume, 0 );
			BackgroundShaft.Stop();
			m_ShaftBackgroundCoroutine = null;
		}
	}
}
