/*
 * These are the shapes of the game settings read from JSON. GetLookSensitivity gives the first
 * entry for a control type, or null when there is none, and the director takes that entry's
 * Default as its starting look sensitivity.
 */
using System;

namespace Game.Settings
{
	public enum EControlType
	{
		Touch,
		Gamepad,
	}

	[Serializable]
	public class FloatRange
	{
		public float Min;
		public float Max;
	}

	[Serializable]
	public class SensitivitySettings
	{
		public EControlType ControlType;
		public FloatRange Range;
		public float Default;
	}

	[Serializable]
	public class InteractiveObjectsSettings
	{
		public float EffectRange;
	}

	[Serializable]
	public class GameSettings
	{
		public InteractiveObjectsSettings InteractiveObjects;
		public SensitivitySettings[] LookSensitivity;

		public SensitivitySettings GetLookSensitivity(EControlType controlType)
		{
			return Array.Find(LookSensitivity, item => item.ControlType == controlType);
		}
	}
}
