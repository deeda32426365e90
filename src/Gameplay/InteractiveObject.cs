/*
 * Base component for world objects that agents use, from blocking rules through feedback to
 * follow-on activations. Interact runs CanInteract, which rejects finished and remotely controlled
 * objects, lets enemies through only via CanBeUsedByAI, and then checks blockers and the subclass
 * hook. A failed check plays the failure sound. Success goes through Interact_Internal, which
 * plays sound and effects, drives remote items, calls the subclass, may finish the object and
 * toggles related objects. IGameplayObject.Initialize must run first, since it sets
 * GameplayDirector, which most checks read. Each frame the highlight effect is started or stopped
 * from the player's distance and facing.
 */
using Game.Attributes;
using Game.Gameplay.AI;
using Game.Gameplay.Message;
using Game.GUI;
using Game.Localization;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay {
	[DisallowMultipleComponent]
	public class InteractiveObject: BaseBehaviour, IGameplayObject, IAttractiveObject, IHintItem
	{
		public AudioSource Audio { get; private set; }

		[System.Serializable]
		public class Blockers
		{
			public InteractiveObject[] Objects;
			/// <summary>
			/// Interaction stays blocked while the director's Attempt is below this value; with
			/// MinAttempt 2 and Attempt 1 the blocking type is Attempts.
			/// </summary>
			public int MinAttempt;
		}

		public enum EBlockingType
		{
			None,
			Attempts,
			OtherObjects,
			ActivationItems,
			WaitingForWinish,
		}

		public bool IsInfoHidden => m_IsInfoHidden;
		public bool IsFinished { get; set; }
		public bool ShowInteraction => !IsFinished;
		public bool IsUsableByAI => m_IsUsableByAI;

		public bool IsActivationRequired => GetIsActivationRequired();
		public bool FinishAfterActivation => m_FinishAfterActivation;
		public string ActivationItemID => m_ActivationItemID;

		public string ItemName => GetLocalizedText(m_ItemNameTextID);
		public int ItemNameTextID => m_ItemNameTextID;
		public string ActivationText => GetLocalizedText(m_ActivationTextTextID);
		public string ActivationHint => GetLocalizedText(m_ActivationHintTextID);
		public int ActivationHintID => m_ActivationHintTextID;
		public virtual AudioClip ActivationSound => m_ActivationSound;

		public float ScanDistance => m_ScanDistance;
		public Blockers BlockersInfo => m_Blockers;

		public Sprite Icon => m_Icon;
		public Vector3 ScanPosition => (m_ScanPosition != null) ? m_ScanPosition.position : Position;
		public bool IsTriggerActivation => m_IsTriggerActivation;
		protected GameplayDirector GameplayDirector { get; private set; }
		protected string BlockingItem => m_BlockingItem;

		[Header("GUI")]
		[SerializeField] private Sprite m_Icon;
		[SerializeField] private Sprite m_HintIcon;
		[SerializeField] private bool m_IsInfoHidden;

		[Header("Activation")]
		[SettingsID(typeof(InventoryItemSettings))]
		[SerializeField] private string m_ActivationItemID;
		[SerializeField] private bool m_FinishAfterActivation;
		[SerializeField] private bool m_IsUsableByAI;
		[SerializeField] private bool m_IsResetable;
		[SerializeField] private float m_ScanDistance;
		[SerializeField] private Transform m_ScanPosition;
		[SerializeField] private GameObject[] m_ObjectsToActivate;
		[SerializeField] private GameObject[] m_ObjectsToDeactivate;
		[SerializeField] private bool m_IsTriggerActivation;

		[Header("Interaction Blockers")]
		[SerializeField] private Blockers m_Blockers;

		[Header("Blocking Items")]
		[SettingsID(typeof(ItemSettings))]
		[SerializeField] private string m_BlockingItem;

		[Header("Remotely controlled Interactions")]
		[SerializeField] private InteractiveObject[] m_RemotelyControlledItems;
		/// <summary>
		/// Such an object refuses direct interaction and is reached only through RemoteInteraction,
		/// for example from a controller's m_RemotelyControlledItems.
		/// </summary>
		[SerializeField] private bool m_IsRemotelyControledItem;

		[Header("AI")]
		[Range(0f, 1f)][SerializeField] private float m_AttractEnemyChance;
		
		[SerializeField] private Transform m_AttractivePoint;

		[Header("Texts")]
		[LocalizeID]
		[SerializeField] private int m_ItemNameTextID;
		[SerializeField] private int m_ActivationHintTextID;
		[SerializeField] private int m_ActivationTextTextID;

		[Header("Sounds")]
		[SerializeField] private AudioClip m_ActivationSound;
		[SerializeField] private AudioClip m_ActivationFailedSound;

		[Header("Effect")]
		[SerializeField] private GameplayEffectData m_ActivationEffect;
		[SerializeField] private GameplayEffectData m_HighlightEffect;
		[SerializeField] private bool m_HighlightUntilActivation;

		protected bool m_IsInitialized;

		private bool m_IsUnlocked;
		private GameplayEffect m_RunningEffect;
		/// <summary>
		/// Counts down to the next highlight proximity check, so distance and facing are tested
		/// every EFFECT_CHECK_TIME seconds rather than every frame.
		/// </summary>
		private float m_EffectCheckTimer;
		/// <summary>
		/// Read from game settings at initialization; at zero or below the proximity check returns
		/// early and the highlight is never started.
		/// </summary>
		private float m_EffectRange;
		/// <summary>
		/// Set after each successful interaction and only consulted together with
		/// m_HighlightUntilActivation to stop the highlight.
		/// </summary>
		private bool m_WasActivated;
		private const float EFFECT_CHECK_TIME = 0.2f;

		protected virtual void OnInitialized()
		{

		}

		protected virtual void OnDeinitialized()
		{

		}

		protected virtual void OnReset()
		{

		}

		protected virtual void OnInteractionFinished(Agent agent)
		{

		}

		protected virtual void OnInteraction(Agent agent)
		{

		}

		protected virtual void OnInteractionFailed()
		{

		}

		protected virtual bool OnCanInteract(Agent agent)
		{
			return true;
		}

		protected virtual bool CanBeUsedByAI(Agent agent)
		{
			return false;
		}

		protected virtual string GetHintText()
		{
			return string.Empty;
		}

		/// <summary>
		/// Only this path applies CanInteract; on rejection the failure sound and hook run and
		/// false is returned, otherwise the result comes from Interact_Internal, which returns
		/// true.
		/// </summary>
		public bool Interact(Agent agent)
		{
			if (!CanInteract(agent))
			{
				PlayOneShot(m_ActivationFailedSound);
				OnInteractionFailed();
				return false;
			}

			return Interact_Internal(agent);
		}

		/// <summary>
		/// Skips CanInteract entirely, so finished state, blockers and the remote-control flag are
		/// not checked here.
		/// </summary>
		public bool RemoteInteraction(Agent agent)
		{
			return Interact_Internal(agent);
		}

		/// <summary>
		/// Checks run in a fixed order and the first match is reported, so an object blocked both
		/// by attempts and by other objects reports Attempts.
		/// </summary>
		public EBlockingType GetBlockingType()
		{
			if (GetIsBlockedByAttempt())
			{
				return EBlockingType.Attempts;
			}

			if (GetIsBlockedByOtherObjects())
			{
				return EBlockingType.OtherObjects;
			}

			if (GetIsBlockedByActivationItems())
			{
				return EBlockingType.ActivationItems;
			}

			if (this is ExitInteractiveObject)
			{
				if (!GameplayDirector.CanFinishGame())
				{
					return EBlockingType.WaitingForWinish;
				}
			}

			return EBlockingType.None;
		}

		public bool IsBlockingItem(ItemSettings settings)
		{
			if (settings == null)
			{
				return false;
			}

			// A finished object no longer counts as blocking any item.
			if (IsFinished)
			{
				return false;
			}

			if (m_BlockingItem.IsNullOrEmpty())
			{
				return false;
			}

			return settings.ID == m_BlockingItem;
		}

		bool IGameplayObject.IsInitialized => m_IsInitialized;
		GameplayDirector IGameplayObject.GameplayDirector => GameplayDirector;

		void IGameplayObject.Initialize(GameplayDirector director)
		{
			GameplayDirector = director;
			Audio = GetComponent<AudioSource>();

			// The range is cached here, so later changes to the setting do not reach objects that
			// are already initialized.
			m_EffectRange = SettingsManager.Instance.GameSettings.InteractiveObjects.EffectRange;

			OnInitialized();
			// Set after OnInitialized, so the hook still sees the object as uninitialized.
			m_IsInitialized = true;
		}

		void IGameplayObject.Deinitialize()
		{
			OnDeinitialized();
		}

		void IGameplayObject.Reset()
		{
			if (!m_IsResetable)
			{
				return;
			}

			OnReset();
		}

		Vector3 IAttractiveObject.Position => (m_AttractivePoint != null) ? m_AttractivePoint.position : Position;

		void IAttractiveObject.Inspect(Agent agent)
		{
		}

		Sprite IHintItem.Icon => m_HintIcon;
		int IHintItem.LabelID => m_ItemNameTextID;
		string IHintItem.Label => GetHintText();

		protected void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				return;
			}

			// Falls back to the shared interactives source when this object has no AudioSource of
			// its own.
			var source = (Audio != null) ? Audio : GameplayDirector.AudioManager.Interactives;
			source.PlayOneShot(clip);
		}

		public bool CanInteract(Agent agent)
		{
			if (IsFinished)
			{
				return false;
			}

			if (m_IsRemotelyControledItem)
			{
				return false;
			}

			// Enemies bypass the blocker checks and OnCanInteract; only CanBeUsedByAI decides, and
			// the base version refuses.
			var enemy = agent as Enemy;
			if (enemy != null)
			{
				return CanBeUsedByAI(agent);
			}

			if (GetBlockingType() != EBlockingType.None)
			{
				return false;
			}

			return OnCanInteract(agent);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			UpdateHighlightEffect();
		}

		private void TryAttractEnemy()
		{
			if (m_AttractEnemyChance <= 0)
			{
				return;
			}

			// With a chance of 0.3, a roll of 0.25 sends the noise message and a roll of 0.5 does
			// not; a roll equal to the chance still sends it.
			var value = Random.Range(0f, 1f);
			if (value > m_AttractEnemyChance)
			{
				return;
			}

			Messages.Send(MessageID.Noise.Appeared, this);
		}

		private bool GetIsActivationRequired()
		{
			if (m_ActivationItemID.IsNullOrEmpty())
			{
				return false;
			}

			// Once any successful interaction sets m_IsUnlocked the activation item is no longer
			// needed; an empty item ID means it is never required.
			return !m_IsUnlocked;
		}

		private void ActivateRemoteControl(Agent agent)
		{
			for (var i = 0; i < m_RemotelyControlledItems.SafeLength(); i++)
			{
				var item = m_RemotelyControlledItems[i];
				if (item.IsFinished)
				{
					continue;
				}

				// Each remote item gets the same agent, and its own Interact_Internal can in turn
				// drive that item's remote items.
				item.RemoteInteraction(agent);
			}
		}

		private bool Interact_Internal(Agent agent)
		{
			PlayOneShot(ActivationSound);
			ActivateEffect(m_ActivationEffect);
			ActivateRemoteControl(agent);

			OnInteraction(agent);

			var player = agent as Player;
			if (player != null)
			{
				// Runs before m_IsUnlocked is set below, so the held item's sound plays only on
				// the unlocking interaction.
				TryPlayActivatorSound(player);
				TryAttractEnemy();
			}
			// Finishing before the Activated message means listeners already see IsFinished set.
			if (m_FinishAfterActivation)
			{
				IsFinished = true;
				OnInteractionFinished(agent);
			}

			m_IsUnlocked = true;
			Messages.Send(MessageID.InteractiveObject.Activated, this);
			m_WasActivated = true;

			// Runs on every successful interaction, not only the first, so the related objects are
			// set again each time.
			ProcessRelatedObjectsActivation();

			return true;
		}

		/// <summary>
		/// Plays the held item's own activation sound, but only while still locked and only when
		/// the held item matches the activation item ID and is itself an InteractiveObject.
		/// </summary>
		private void TryPlayActivatorSound(Player player)
		{
			if (m_IsUnlocked)
			{
				return;
			}

			var item = (player != null) ? player.HoldingItem : null;
			if (item == null)
			{
				return;
			}

			if (m_ActivationItemID != item.ItemID)
			{
				return;
			}

			var interactive = item as InteractiveObject;
			if (interactive == null)
			{
				return;
			}

			PlayOneShot(interactive.m_ActivationSound);
		}

		private string GetLocalizedText(int textID)
		{
			// Zero or negative IDs mean no text and yield an empty string instead of a lookup.
			if (textID <= 0)
			{
				return string.Empty;
			}

			return LocalizationManager.GetText(textID);
		}

		private bool GetIsBlockedByAttempt()
		{
			return GameplayDirector.Attempt < m_Blockers.MinAttempt;
		}

		private bool GetIsBlockedByActivationItems()
		{
			if (!IsActivationRequired)
			{
				return false;
			}

			// The player must carry the activation item in the inventory; holding it is not
			// checked here.
			return !GameplayDirector.Player.HasInventoryItem(m_ActivationItemID);
		}

		private bool GetIsBlockedByOtherObjects()
		{
			var objects = m_Blockers.Objects;
			for (var i = 0; i < objects.SafeLength(); i++)
			{
				var obj = objects[i];
				// Missing, inactive or disabled blockers are ignored; any remaining one that is
				// unfinished blocks.
				if (obj == null)
				{
					continue;
				}

				if (!obj.isActiveAndEnabled)
				{
					continue;
				}

				if (!obj.IsFinished)
				{
					return true;
				}
			}
			return false;
		}

		private void ActivateEffect(GameplayEffectData effectData)
		{
			if (effectData.Effect == null)
			{
				return;
			}

			var effect = GameplayDirector.EffectManager.GetEffect(effectData.Effect);
			var position = (effectData.Position != null) ? effectData.Position.position : Position;
			effect.Activate(position);
		}

		private void UpdateHighlightEffect()
		{
			if (m_HighlightEffect.Effect == null)
			{
				return;
			}

			// Finished and already-activated checks run every frame, so the highlight stops at
			// once instead of waiting for the timer.
			if (IsFinished)
			{
				StopEffect();
				return;
			}

			if (m_HighlightUntilActivation && m_WasActivated)
			{
				StopEffect();
				return;
			}

			m_EffectCheckTimer -= Time.deltaTime;
			if (m_EffectCheckTimer > 0)
			{
				return;
			}
			m_EffectCheckTimer = EFFECT_CHECK_TIME;

			if (m_EffectRange <= 0)
			{
				return;
			}

			var player = GameplayDirector.Player;

			var dir = (Position - player.Position);
			var magnitude = dir.magnitude;
			if (magnitude > m_EffectRange)
			{
				StopEffect();
				return;
			}

			// dir points from the player to the object, so a negative dot means the object is
			// behind the player; an object directly ahead gives 1 and starts the highlight.
			var dot = Vector3.Dot(player.Forward.normalized, dir.normalized);
			if (dot < 0)
			{
				StopEffect();
				return;
			}

			StartEffect();
		}

		private void StartEffect()
		{
			// Only one highlight instance is held; repeated starts while it runs do nothing.
			if (m_RunningEffect != null)
			{
				return;
			}

			m_RunningEffect = GameplayDirector.EffectManager.GetEffect(m_HighlightEffect.Effect);
			var position = (m_HighlightEffect.Position != null) ? m_HighlightEffect.Position.position : Position;
			m_RunningEffect.Activate(position);
		}

		private void StopEffect()
		{
			if (m_RunningEffect == null)
			{
				return;
			}

			m_RunningEffect.Deactivate();
			// Clearing the reference lets StartEffect fetch a new instance the next time the
			// player comes back into range.
			m_RunningEffect = null;
		}

		protected void ProcessRelatedObjectsActivation()
		{
			foreach (var item in m_ObjectsToActivate)
			{
				item.SetActive(true);
			}

			foreach (var item in m_ObjectsToDeactivate)
			{
				item.SetActive(false);
			}
		}
	}
}
