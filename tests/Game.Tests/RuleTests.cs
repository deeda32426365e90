/*
 * Exercises the level's play rules, each test on a freshly started Level driven through
 * interactions, director calls and simulated frames, then checked through object state, recorded
 * messages, played sounds and UI widgets. Private fields are overridden by name with Level.Set
 * before the action they affect. Record subscribes before the action so messages sent during it
 * are captured, Offer drives the lives machine's view, and Effects and Marker locate spawned
 * instances.
 */
using System.Linq;
using Example;
using Game.GUI;
using Game.Gameplay;
using Game.Gameplay.Message;
using Game.Settings;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestHelpers;
using EBlockingType = Game.Gameplay.InteractiveObject.EBlockingType;

namespace Game.Tests
{
	/// <summary>
	/// The rules and branches that the level's play rests on.
	/// </summary>
	public class RuleTests
	{
		[Fact]
		public void Blockers_AttemptsThenObjectsThenItemsThenWishes()
		{
			var level = Level.Start();
			var door = level.Door;
			door.BlockersInfo.MinAttempt = 1;
			// The null slot sits beside the cake, yet using the cake alone must clear
			// OtherObjects, so null entries do not block.
			door.BlockersInfo.Objects = new InteractiveObject[] { null, level.Cake };

			// The order of checks matters: with MinAttempt 1 and no catch yet, attempts block
			// first; one catch plus 2 s of frames raises Attempt to 1.
			Assert.Equal(EBlockingType.Attempts, door.GetBlockingType());
			level.Director.PlayerCaught();
			level.Frames(2f);
			Assert.Equal(1, level.Director.Attempt);
			Assert.Equal(EBlockingType.OtherObjects, door.GetBlockingType());
			level.Cake.Interact(level.Player);
			Assert.Equal(EBlockingType.ActivationItems, door.GetBlockingType());
			level.Key.Interact(level.Player);
			Assert.Equal(EBlockingType.None, door.GetBlockingType());

			// The exit's block ends only once the teddy is used.
			Assert.Equal(EBlockingType.WaitingForWinish, level.Exit.GetBlockingType());
			level.Teddy.Interact(level.Player);
			Assert.Equal(EBlockingType.None, level.Exit.GetBlockingType());
		}

		[Fact]
		public void RemoteControl_FiresTheLinkedObject_WhichRefusesDirectUse()
		{
			var level = Level.Start();
			// Both ends of the link are set: the control lists the table, and the table is flagged
			// as remotely controlled.
			Level.Set(level.SecurityControl, "m_RemotelyControlledItems", new InteractiveObject[] { level.PokerTable });
			Level.Set(level.PokerTable, "m_IsRemotelyControledItem", true);

			// Used directly, the flagged table refuses and gives no chip; used through the
			// control, it does.
			Assert.False(level.PokerTable.Interact(level.Player));
			Assert.False(level.Player.HasInventoryItem("chip"));
			level.SecurityControl.Interact(level.Player);
			Assert.True(level.Player.HasInventoryItem("chip"));
		}

		[Fact]
		public void Activation_SwitchesObjects_SendsNoiseByChance_AndFinishesWhenSet()
		{
			var level = Level.Start();
			var noise = Record(MessageID.Noise.Appeared);
			var table = level.PokerTable;
			Level.Set(table, "m_ObjectsToActivate", new[] { level.SecretLight });
			Level.Set(table, "m_ObjectsToDeactivate", new[] { level.Cake.gameObject });

			table.Interact(level.Player);
			Assert.True(level.SecretLight.activeSelf);
			Assert.False(level.Cake.gameObject.activeSelf);
			// With the chance not yet raised, the first use must send no noise and must not finish
			// the table.
			Assert.Empty(noise);
			Assert.False(table.IsFinished);

			// A chance of 1 makes the noise certain, so exactly one Noise.Appeared arrives with
			// the table as sender.
			Level.Set(table, "m_AttractEnemyChance", 1f);
			Level.Set(table, "m_FinishAfterActivation", true);
			table.Interact(level.Player);
			Assert.Same(table, noise.Single().Sender);
			Assert.True(table.IsFinished);
			Assert.False(table.Interact(level.Player));
		}

		[Fact]
		public void Highlight_OnlyWithinRangeWhileThePlayerFacesTheObject()
		{
			var level = Level.Start();
			// Each step runs 0.3 s of frames so the highlight can update before its effect
			// instances are counted.
			level.Frames(0.3f);
			Assert.Single(Effects(level, level.Glow));

			level.Player.transform.forward = Vector3.back;
			level.Frames(0.3f);
			Assert.Empty(Effects(level, level.Glow));

			level.Player.transform.forward = Vector3.forward;
			// Facing forward again but moved back to z = -3, the player is out of range, so
			// distance alone removes the glow.
			level.Player.Position = new Vector3(0f, 0f, -3f);
			level.Frames(0.3f);
			Assert.Empty(Effects(level, level.Glow));
		}

		[Fact]
		public void Offer_OnlyAWatchedAdOrAPaidBuyAddsALife()
		{
			var level = Level.Start();
			var adButton = level.OfferView.GetComponentInChildren<Button>("ButtonPlayAd", true);
			// With no ad ready, the ad button is disabled, its ImageDisabled overlay shows and the
			// view stays open.
			Advertisement.StandInReady = false;
			Offer(level, "ButtonPlayAd");
			Assert.False(adButton.interactable);
			Assert.True(adButton.GetComponentInChildren<Image>("ImageDisabled", true).gameObject.activeSelf);
			Assert.True(level.OfferView.IsOpen);
			Click(level.OfferView, "ButtonCancel");
			level.Frames(0.3f);

			Advertisement.StandInReady = true;
			// A skipped ad closes the view but adds no life, and Buy without a chip leaves it
			// open, so Lives stays 1.
			Advertisement.StandInResult = ShowResult.Skipped;
			Offer(level, "ButtonPlayAd");
			Assert.False(level.OfferView.IsOpen);
			Offer(level, "ButtonBuy");
			Assert.True(level.OfferView.IsOpen);
			Click(level.OfferView, "ButtonCancel");
			level.Frames(0.3f);
			Assert.Equal(1, level.Director.Lives);

			// The poker table supplies the chip; buying spends it and takes Lives from 1 to 2.
			level.PokerTable.Interact(level.Player);
			Offer(level, "ButtonBuy");
			Assert.Equal(2, level.Director.Lives);
			Assert.False(level.Player.HasInventoryItem("chip"));
			Assert.False(level.LivesMachine.Interact(level.Player));
		}

		[Fact]
		public void Door_AnEnemyOnlyOpens_ForcedChanges_OpenBackward()
		{
			var level = Level.Start();
			var door = level.Door;

			Assert.True(door.Interact(level.Enemy));
			Assert.True(door.IsOpen);
			// An enemy may open the door but not close it again.
			Assert.False(door.Interact(level.Enemy));
			door.ForceClose();
			Assert.False(door.IsOpen);
			door.ForceOpen();
			Assert.True(door.IsOpen);
			// Forced changes also play sounds, in call order: open, close, open.
			Assert.Equal(new[] { level.DoorOpenSound, level.DoorCloseSound, level.DoorOpenSound }, door.Audio.PlayedOneShots);
			Assert.False(level.PokerTable.Interact(level.Enemy));

			Level.Set(door, "m_IsBackward", true);
			door.ForceOpen();
			Assert.True(door.GetComponent<Animator>().GetBool("openBackward"));
		}

		[Fact]
		public void Respawn_CostsALife_ResetsResetableObjectsSilently_AndSpawnsThePlayer()
		{
			var level = Level.Start();
			var respawned = Record(MessageID.Player.Respawned);
			level.Door.ForceOpen();
			level.Player.Position = new Vector3(4f, 0f, 4f);

			level.Director.PlayerCaught();
			// At 0.5 s the door is still open; by 2 s in all the respawn has run.
			level.Frames(0.5f);
			Assert.True(level.Door.IsOpen);
			level.Frames(1.5f);

			Assert.Equal((0, 1), (level.Director.Lives, level.Director.Attempt));
			Assert.False(level.Door.IsOpen);
			// Only the earlier forced open was heard, so resetting the door to closed is silent.
			Assert.Single(level.Door.Audio.PlayedOneShots);
			AssertNear(Vector3.zero, level.Player.Position);
			Assert.Single(respawned);

			// A door that is not resetable keeps its open state across a respawn.
			Level.Set(level.Door, "m_IsResetable", false);
			level.Door.ForceOpen();
			level.Director.AddLife();
			level.Director.PlayerCaught();
			level.Frames(0.5f);
			Assert.True(level.RespawnView.IsOpen);
			level.Frames(1.5f);
			Assert.True(level.Door.IsOpen);

			// With no life left, a catch ends the level unsuccessfully instead of respawning.
			level.Director.PlayerCaught();
			level.Frames(2f);
			// AddLife gave one life and the second catch spent it, so the third catch leaves Lives
			// 0 and Attempt 2 and sends no further Respawned.
			Assert.Equal((0, 2), (level.Director.Lives, level.Director.Attempt));
			Assert.True(level.Scene.IsFinished && !level.Scene.IsSuccess);
			Assert.Equal(2, respawned.Count);
		}

		[Fact]
		public void Radar_OffScreenOnTheBorder_BehindMirrored_CornerOnTheArc()
		{
			var level = Level.Start();
			// The contact message creates the enemy's marker; Marker requires exactly one.
			Messages.Send(MessageID.Radar.Contact, level.Enemy, level.Enemy);
			var marker = Marker(level);

			level.Enemy.Position = new Vector3(100f, 2.6f, 10f);
			level.Frames(0.1f);
			// An enemy far to the right sits on the border, 50 in from the 1920 edge.
			Assert.Equal(1920f - 50f, marker.transform.position.x, 2);

			// At exactly eye height, the marker stays on the side of the enemy.
			level.Enemy.Position = new Vector3(50f, 1.6f, 5f);
			level.Frames(0.1f);
			AssertNear(new Vector3(1920f - 50f, 540f, 5f), marker.transform.position);

			level.Enemy.Position = new Vector3(0f, 1.6f, -20f);
			level.Frames(0.1f);
			// An enemy straight behind at eye height is mirrored to the bottom centre, and the
			// marker's z takes its depth as a positive 20.
			AssertNear(new Vector3(960f, 20f, 20f), marker.transform.position);

			level.Enemy.Position = new Vector3(55f, 31.85f, 10f);
			level.Frames(0.1f);
			var position = marker.transform.position;
			// Up and to the right, the marker lies on an arc of radius 580 about (1340, 500).
			Assert.InRange((new Vector3(1340f, 500f, position.z) - position).magnitude, 579.9f, 580.1f);
			Assert.True(position.x > 1340f && position.y > 500f);
		}

		[Fact]
		public void Options_SensitivityRangeIsSetBeforeItsValue()
		{
			var level = Level.Start();
			Level.Set(level.Director, "m_ControlType", EControlType.Gamepad);
			level.Director.SetLookSensitivity(4f);

			// Showing the view must set the slider's 0.5 to 5 range before its value, or Unity's
			// Slider would clamp 4 to its default 0 to 1 range.
			var view = level.Frontend.Show<OptionsView>();

			var slider = view.GetComponentInChildren<Slider>("SliderSensitivity");
			Assert.Equal((0.5f, 5f, 4f), (slider.minValue, slider.maxValue, slider.value));
		}
	}
}
