using System;

namespace Game.Settings
{
	/// <summary>
	/// Marks a string field as the ID of a settings entry of the given type (an inspector hint).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SettingsIDAttribute : Attribute
	{
		public Type SettingsType { get; private set; }

		public SettingsIDAttribute(Type settingsType)
		{
			SettingsType = settingsType;
		}
	}
}
