using System;

namespace Game.Attributes
{
	/// <summary>
	/// Marks an int field as a text ID of the LocalizationManager (an inspector hint).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class LocalizeIDAttribute : Attribute
	{
	}
}
