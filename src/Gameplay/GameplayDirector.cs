/*
 * Sets up and runs one level from the objects under it. Initialize must run first: it turns the
 * wish IDs into Wish entries, finds the player, enemies, pickups and managers among all children
 * (inactive ones included) and initializes the managers. It then reads the music volume and look
 * sensitivity and initializes the player, each enemy and each IGameplayObject, in that order.
 * SpawnPlayer wraps the first spawn in the Initialized and Spawned messages. A catch spends a life
 * and runs a coroutine that shows the respawn view, waits the fade time, resets every gameplay
 * object, respawns the player and closes the view; with no life left, the catch ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using Game.GUI;
using Game.Gameplay.Message;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// Runs one level: its managers, the player, enemies, pickups and level objects, the wishes,
	/// lives and attempts, pause and respawn.
	/// </summary>
	public class GameplayDirector : BaseBehaviour
	{
		/// <summary>
		/// An ID with no item settings entry still adds a Wish, and that Wish's Item is null.
		/// </summary>
		[SettingsID(typeof(ItemSettings))]
		[SerializeField] private string[] m_Wishlist;
		[SerializeField] private int m_MinWishesToFulfill = 1;
		/// <summary>
		/// Lives left to spend: PlayerCaught ends the game when this is 0, so a value of 1 allows
		/// one respawn and the second catch ends the level.
		/// </summary>
		[SerializeField] private int m_Lives = 1;
		[SerializeField] private int m_MaxLives = 3;
		[SerializeField] private EControlType m_ControlType;
		[SerializeField] private float m_RespawnFadeTime = 1f;

		/// <summary>
		/// Empty until Initialize, so calling Deinitialize before it does nothing; after
		/// Initialize, every respawn also walks this list to reset each object.
		/// </summary>
		private IGameplayObject[] m_Objects = new IGameplayObject[0];

		public Scene Scene { get; private set; }
		public Player Player { get; private set; }
		public List<Enemy> Enemies { get; private set; }
		public List<Pickup> Pickups { get; private set; }
		public List<Wish> Wishlist { get; private set; }
		public AudioManager AudioManager { get; private set; }
		public EffectManager EffectManager { get; private set; }

		public int MinWishesToFulfill => m_MinWishesToFulfill;
		public int Lives => m_Lives;
		public int MaxLives => m_MaxLives;
		public int Attempt { get; private set; }

		public GameSettings GameSettings => SettingsManager.Instance.GameSettings;
		public EControlType ControlType => m_ControlType;
		public float LookSensitivity { get; private set; }

		public float MusicVolume
		{
			get { return AudioManager.MusicVolume; }
			set { AudioManager.MusicVolume = value; }
		}

		public void Initialize(Scene scene)
		{
			Scene = scene;
			Wishlist = new List<Wish>();
			foreach (var itemID in m_Wishlist)
			{
				Wishlist.Add(new Wish(SettingsManager.GetSettings<ItemSettings>(itemID)));
			}

			Player = GetComponentInChildren<Player>(true);
			Enemies = new List<Enemy>(GetComponentsInChildren<Enemy>(true));
			Pickups = new List<Pickup>(GetComponentsInChildren<Pickup>(true));

			AudioManager = GetComponentInChildren<AudioManager>(true);
			EffectManager = GetComponentInChildren<EffectManager>(true);
			foreach (var manager in GetComponentsInChildren<GameplayManager>(true))
			{
				manager.Initialize(this);
			}
			// The music source's volume in the level is the volume the player starts with.
			MusicVolume = AudioManager.Music.volume;
			// GetLookSensitivity gives null when no entry matches this control type, and reading
			// Default then throws.
			LookSensitivity = GameSettings.GetLookSensitivity(m_ControlType).Default;

			Player.Initialize(this);
			foreach (var enemy in Enemies)
			{
				enemy.Initialize(this);
			}

			m_Objects = GetComponentsInChildren<IGameplayObject>(true);
			foreach (var item in m_Objects)
			{
				item.Initialize(this);
			}
		}

		public void Deinitialize()
		{
			foreach (var item in m_Objects)
			{
				item.Deinitialize();
			}
		}

		public void SpawnPlayer()
		{
			Messages.Send(MessageID.Player.Initialized, Player);
			Player.Spawn();
			Messages.Send(MessageID.Player.Spawned, Player);
		}

		/// <summary>
		/// The player was caught: a life is lost and the level restarts behind the respawn view;
		/// with no life left, the level ends unsuccessfully.
		/// </summary>
		public void PlayerCaught()
		{
			if (m_Lives == 0)
			{
				(Scene as GameScene).FinishGame(EExitGameReason.Caught, success: false);
				return;
			}

			m_Lives--;
			Attempt++;
			StartCoroutine(Respawn_Coroutine());
		}

		public bool CanFinishGame()
		{
			return Player.WishesFulfilled >= m_MinWishesToFulfill;
		}

		public void AddLife()
		{
			m_Lives++;
		}

		public void DisableSecurity()
		{
			Messages.Send(MessageID.Radar.Disabled, this, false);
		}

		public void Pause(bool isPaused)
		{
			// WaitForSeconds counts scaled time, so a respawn that is in progress stays behind its
			// view until the game is unpaused.
			Time.timeScale = isPaused ? 0f : 1f;
		}

		public void SetLookSensitivity(float value)
		{
			LookSensitivity = value;
		}

		private IEnumerator Respawn_Coroutine()
		{
			var view = Scene.Frontend.Show<RespawnView>();
			yield return new WaitForSeconds(m_RespawnFadeTime);

			foreach (var item in m_Objects)
			{
				item.Reset();
			}
			Player.Spawn();
			Messages.Send(MessageID.Player.Respawned, Player);

			view.Close();
		}
	}
}
