using System;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Starts the level, runs three seconds of game time and prints what the HUD shows.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			var level = Level.Start();
			level.Frames(3f);

			var director = level.Director;
			var counter = level.WishCounter.GetComponentsInChildren<Text>();
			Console.WriteLine("Wishes: {0} / {1}", counter[0].text, counter[1].text);
			Console.WriteLine("Lives: {0} / {1}, attempt {2}", director.Lives, director.MaxLives, director.Attempt);
			Console.WriteLine("Radar markers: {0}", level.Radar.GetComponentsInChildren<Game.GUI.HUDRadarItem>(true).Length - 1);
			Console.WriteLine("Level objects:");
			foreach (var item in director.GetComponentsInChildren<InteractiveObject>(true))
			{
				Console.WriteLine("  {0,-16} {1,-34} blocked by: {2}", item.name, item.GetType().Name, item.GetBlockingType());
			}
		}
	}
}
