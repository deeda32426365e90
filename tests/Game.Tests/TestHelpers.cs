using System.Collections.Generic;
using System.Linq;
using Example;
using Game;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the message bus are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class TestHelpers
	{
		public static string Text(Component parent, string name)
		{
			return parent.GetComponentInChildren<Text>(name, true).text;
		}

		public static void Click(Component parent, string button)
		{
			parent.GetComponentInChildren<Button>(button, true).OnPointerClick(new PointerEventData(null));
		}

		public static List<(object Sender, object Data)> Record(string messageID)
		{
			var sent = new List<(object Sender, object Data)>();
			Messages.Subscribe(messageID, sent, (sender, data) => sent.Add((sender, data)));
			return sent;
		}

		/// <summary>
		/// The active instances of an effect prefab, as the EffectManager placed them.
		/// </summary>
		public static Vector3[] Effects(Level level, GameplayEffect prefab)
		{
			return level.Director.GetComponentsInChildren<GameplayEffect>().Where(item => item.name == prefab.name + "(Clone)").Select(item => item.Position).ToArray();
		}

		public static Game.GUI.HUDRadarItem Marker(Level level)
		{
			return level.Radar.GetComponentsInChildren<Game.GUI.HUDRadarItem>(true).Single(item => item.Target == level.Enemy);
		}

		/// <summary>
		/// The player uses the lives machine and clicks one of the offer's buttons.
		/// </summary>
		public static void Offer(Level level, string button)
		{
			level.LivesMachine.Interact(level.Player);
			level.Frames(0.1f);
			Click(level.OfferView, button);
			level.Frames(0.3f);
		}

		public static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
		{
			Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", got " + actual);
		}
	}
}
