/*
 * These are the contracts the director and player rely on. GameplayDirector.Initialize collects
 * every IGameplayObject among its children and drives it through Initialize, Deinitialize and, on
 * each respawn, Reset. Player.Spawn calls Leave on the hiding place the player is in.
 */
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
	public interface IGameplayObject
	{
		bool IsInitialized { get; }
		GameplayDirector GameplayDirector { get; }
		void Initialize(GameplayDirector director);
		void Deinitialize();
		void Reset();
	}

	public interface IEnterableObject
	{
		bool IsPlayerInside { get; }
		bool CanMove { get; }
		Transform Transform { get; }
		Transform CameraHolder { get; }
		FloatRange VerticalLookMax { get; }
		void Exit(Player player);
	}

	public interface IHidingPlace
	{
		Player Player { get; }
		bool IsInvisibleAfterEnter { get; }
		bool CanMove { get; }
		bool CanUse { get; }
		void Use();
		void Leave();
	}
}

namespace Game.Gameplay.AI
{
	public interface IAttractiveObject
	{
		Vector3 Position { get; }
		void Inspect(Agent agent);
	}
}

namespace Game.GUI
{
	public interface IHintItem
	{
		Sprite Icon { get; }
		int LabelID { get; }
		string Label { get; }
	}
}
