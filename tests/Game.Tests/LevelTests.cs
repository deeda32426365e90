using System.Linq;
using Example;
using Game.GUI;
using Game.Gameplay;
using Game.Gameplay.Message;
using Game.Marketing;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestHelpers;

namespace Game.Tests
{
	/// <summary>
	/// The level that the example builds and GameScene starts, played through.
	/// </summary>
	public class LevelTests
	{
		[Fact]
		public void Start_ShowsTheCounterTheWishListAndOneHiddenMarkerPerEnemy()
		{
			var level = Level.Start();

			// TextMax shows 2, matching the two wishes, cake and teddy, checked below.
			Assert.Equal("0", Text(level.WishCounter, "TextCurrent"));
			Assert.Equal("2", Text(level.WishCounter, "TextMax"));
			// Passing true also searches inactive objects; items without Settings are dropped,
			// leaving only the level's wishes, in list order.
			var wishes = level.PauseView.GetComponentsInChildren<WishListItemControl>(true).Where(item => item.Settings != null);
			Assert.Equal(new[] { "cake", "teddy" }, wishes.Select(item => item.Settings.ID));
			// The enemy's radar marker exists from the start but stays hidden until there is a
			// contact.
			Assert.False(Marker(level).gameObject.activeSelf);
		}

		[Fact]
		public void Interaction_UnlocksWithTheItem_PlaysSoundsAndEffect_AndSendsActivated()
		{
			var level = Level.Start();
			// Record captures the Activated messages sent after this call; each entry has a Sender
			// and Data.
			var activated = Record(MessageID.InteractiveObject.Activated);

			// Without the key the door refuses and sends no Activated message, so the first
			// recorded sender is the key.
			Assert.False(level.Door.Interact(level.Player));
			Assert.True(level.Key.Interact(level.Player));
			Assert.True(level.Key.IsFinished);
			Assert.True(level.Door.Interact(level.Player));
			// The door toggles: the interaction above opens it and this one closes it, and both
			// count as activated.
			Assert.True(level.Door.Interact(level.Player));

			Assert.Equal(new object[] { level.Key, level.Door, level.Door }, activated.Select(item => item.Sender));
			// Clips land in PlayedOneShots in play order: the unlocking interaction plays the open
			// sound before the key sound, and closing then plays the close sound.
			Assert.Equal(new[] { level.DoorOpenSound, level.KeySound, level.DoorCloseSound }, level.Door.Audio.PlayedOneShots);
			Assert.Equal(2, Effects(level, level.Spark).Length);
			Assert.All(Effects(level, level.Spark), position => AssertNear(level.Door.Position, position));
		}

		[Fact]
		public void Door_OpensAndClosesInTurn_WithTheColliderOffForASecond()
		{
			var level = Level.Start();
			var door = level.Door;
			var link = door.GetComponent<OffMeshLink>();
			// The door's off-mesh link stays disabled until the key is used.
			Assert.False(link.enabled);

			level.Key.Interact(level.Player);
			Assert.True(link.enabled);
			door.Interact(level.Player);
			Assert.True(door.GetComponent<Animator>().GetBool("open"));
			// Opening turns the collider off; after 0.8 s it is still off and after 0.4 s more,
			// 1.2 s in all, it is back on, which places the off time between 0.8 and 1.2 s.
			Assert.False(door.GetComponent<Collider>().enabled);
			level.Frames(0.8f);
			Assert.False(door.GetComponent<Collider>().enabled);
			level.Frames(0.4f);
			Assert.True(door.GetComponent<Collider>().enabled);

			door.Interact(level.Player);
			Assert.False(door.IsOpen);
		}

		[Fact]
		public void HidingPlace_EnterMovesTheCamera_SecondInteractionLeaves()
		{
			var level = Level.Start();
			// holder is the camera's parent before entering, so the test can check that leaving
			// puts the camera back under it.
			var camera = Camera.main.transform;
			var holder = camera.parent;
			var entered = Record(MessageID.HidingPlace.PlayerEnter);
			var left = Record(MessageID.HidingPlace.PlayerLeave);
			var leave = Record(MessageID.InteractiveObject.Leave);
			// Advancing 0.2 s lets the mark appear before the player hides.
			level.Frames(0.2f);
			Assert.True(level.Mark.gameObject.activeSelf);

			level.HidingPlace.Interact(level.Player);
			level.Frames(0.2f);
			Assert.Equal("CameraHolder", camera.parent.name);
			Assert.Single(entered);
			Assert.False(level.Mark.gameObject.activeSelf);

			// The second interaction leaves: the camera returns under holder, the player faces +x,
			// one PlayerLeave is sent, and an InteractiveObject.Leave carries the player as its
			// data.
			level.HidingPlace.Interact(level.Player);
			Assert.Same(holder, camera.parent);
			AssertNear(Vector3.right, level.Player.Forward);
			Assert.Single(left);
			Assert.Same(level.Player, leave.Single().Data);

			level.Player.Position = new Vector3(-5f, 0f, 0f);
			level.Frames(0.2f);
			Assert.False(level.Mark.gameObject.activeSelf);

			// Caught while hiding: the respawn leaves the place, so the next interaction enters.
			level.HidingPlace.Interact(level.Player);
			level.Director.PlayerCaught();
			level.Frames(2f);
			Assert.Same(holder, camera.parent);
			Assert.Null(level.Player.HidingPlace);
			// Two leaves: one from the explicit second interaction and one from the respawn.
			Assert.Equal(2, left.Count);
			level.HidingPlace.Interact(level.Player);
			// Three enters are counted: the first hide, the hide just before being caught, and
			// this one.
			Assert.Equal(3, entered.Count);
		}

		[Fact]
		public void LivesMachine_WatchedAdAddsALife_DespawnsAtTheMaximum_RespawnBringsItBack()
		{
			var level = Level.Start();
			// The machine opens the offer view, and the game pauses with a time scale of 0.
			Assert.True(level.LivesMachine.Interact(level.Player));
			Assert.True(level.OfferView.IsOpen);
			Assert.Equal(0f, Time.timeScale);

			// The watched ad takes lives from 1 to 2, which the test name gives as the maximum, so
			// the machine deactivates and time runs again.
			Click(level.OfferView, "ButtonPlayAd");
			level.Frames(0.3f);
			Assert.Equal(2, level.Director.Lives);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(level.LivesMachine.gameObject.activeSelf);

			// Being caught costs a life, 2 to 1; the respawn view closes within the 2 s, and below
			// the maximum the machine is active again.
			level.Director.PlayerCaught();
			Assert.True(level.RespawnView.IsOpen);
			level.Frames(2f);
			Assert.False(level.RespawnView.IsOpen);
			Assert.Equal(1, level.Director.Lives);
			Assert.True(level.LivesMachine.gameObject.activeSelf);
		}

		[Fact]
		public void PokerTable_GivesItsRewardWithItsEffect()
		{
			var level = Level.Start();

			level.PokerTable.Interact(level.Player);

			Assert.True(level.Player.HasInventoryItem("chip"));
			// The single spark sits at the table, and 1.1 s later it is gone.
			AssertNear(level.PokerTable.Position, Effects(level, level.Spark).Single());
			level.Frames(1.1f);
			Assert.Empty(Effects(level, level.Spark));
			level.PokerTable.Interact(level.Player);
			// Counting clones, inactive ones included, still gives 1 after the second interaction,
			// so no second Spark(Clone) has been instantiated.
			Assert.Equal(1, level.Director.GetComponentsInChildren<GameplayEffect>(true).Count(item => item.name == "Spark(Clone)"));
		}

		[Fact]
		public void RocketLaunch_CountsDownLaunchesAndHandsOverThePickup()
		{
			var level = Level.Start();
			var audio = level.Audio.Interactives;

			Assert.True(level.RocketControl.Interact(level.Player));
			// Five seconds cover the countdown, launch and explosion clips, played in that order
			// on the interactives source, and set the rocket's activate flag.
			level.Frames(5f);
			Assert.Equal(new[] { "three", "two", "one", "launch", "explosion" }, audio.PlayedOneShots.Select(clip => clip.name));
			Assert.True(level.Rocket.GetComponent<Animator>().GetBool("activate"));
			Assert.Null(level.Player.HoldingItem);

			// After seven seconds more, twelve in all, the rocket is in the player's hand and in
			// the inventory.
			level.Frames(7f);
			Assert.Same(level.Rocket, level.Player.HoldingItem);
			Assert.True(level.Player.HasInventoryItem("rocket"));
		}

		[Fact]
		public void SecurityControl_TurnsSecurityAndTheRadarOff()
		{
			var level = Level.Start();
			Messages.Send(MessageID.Radar.Contact, level.Enemy, level.Enemy);
			Assert.True(Marker(level).gameObject.activeSelf);

			level.SecurityControl.Interact(level.Player);
			// 1.5 s after the control is used, the marker is hidden.
			level.Frames(1.5f);

			Assert.False(Marker(level).gameObject.activeSelf);
		}

		[Fact]
		public void PickupListener_FiresWhenItsItemIsTaken()
		{
			var level = Level.Start();
			var activated = Record(MessageID.InteractiveObject.Activated);

			level.Cake.Interact(level.Player);
			// The light waits for both pickups, so taking only the cake leaves it off.
			Assert.False(level.SecretLight.activeSelf);
			level.Teddy.Interact(level.Player);

			Assert.True(level.SecretLight.activeSelf);
			// The cast makes this a reference comparison instead of the engine Object's ==
			// operator.
			Assert.Contains(activated, item => item.Sender == (object)level.PickupListener);
		}

		[Fact]
		public void Audio_PursuitShaftAndMusicVolume()
		{
			var level = Level.Start();
			var audio = level.Audio;

			audio.ActivatePursuit();
			// Starting pursuit silences the main music at once and starts the intro clip; 1.1 s
			// later the looping clip has replaced it.
			Assert.Equal(0f, audio.Music.volume);
			Assert.Equal("pursuit-intro", audio.MusicPursuit.clip.name);
			level.Frames(1.1f);
			Assert.Equal("pursuit-loop", audio.MusicPursuit.clip.name);
			Assert.True(audio.MusicPursuit.loop && audio.MusicPursuit.isPlaying);
			audio.StopPursuit();
			// When pursuit restarts 0.5 s after a stop, it is still playing 2 s later at 0.8,
			// compared to three decimal places.
			level.Frames(0.5f);
			audio.ActivatePursuit();
			level.Frames(2f);
			Assert.True(audio.MusicPursuit.isPlaying);
			Assert.Equal(0.8f, audio.MusicPursuit.volume, 3);
			audio.StopPursuit();
			// Four seconds after stopping, the pursuit music has ended and the main music is back
			// at 0.8.
			level.Frames(4f);
			Assert.False(audio.MusicPursuit.isPlaying);
			Assert.Equal(0.8f, audio.Music.volume, 3);

			audio.EnableBackgroundShaft(true);
			// The shaft sound reaches 0.6 within 1.2 s and stops within 0.7 s of being disabled.
			level.Frames(1.2f);
			Assert.Equal(0.6f, audio.BackgroundShaft.volume, 3);
			audio.EnableBackgroundShaft(false);
			level.Frames(0.7f);
			Assert.False(audio.BackgroundShaft.isPlaying);

			// Setting MusicVolume on the director sets both the main and the pursuit sources to
			// that value.
			level.Director.MusicVolume = 0.5f;
			Assert.Equal(0.5f, audio.Music.volume);
			Assert.Equal(0.5f, audio.MusicPursuit.volume);
		}

		[Fact]
		public void MoneyPool_OneMoneyPerWish_ReturnAndPlace()
		{
			var level = Level.Start();
			var money = level.Money.GetComponentsInChildren<Money>(true);
			Assert.Equal(2, money.Length);

			money[0].SetActive(true);
			// Return hides the money; PlaceMoneyFor then shows that same object 2 units above the
			// cake, with a spark at the cake.
			level.Money.Return(money[0]);
			Assert.False(money[0].gameObject.activeSelf);
			level.Money.PlaceMoneyFor(level.Cake);
			Assert.True(money[0].gameObject.activeSelf);
			AssertNear(level.Cake.Position + Vector3.up * 2f, money[0].Position);
			AssertNear(level.Cake.Position, Effects(level, level.Spark).Single());
		}

		[Fact]
		public void Traps_SpawnFromTheCache_DespawnAll_AndReuse()
		{
			var level = Level.Start();
			// The pool starts with exactly one cached trap.
			var cached = level.Traps.GetComponentsInChildren<Trap>(true).Single();

			var trap = level.Traps.SpawnTrap(new Vector3(1f, 0f, 2f));
			var second = level.Traps.SpawnTrap(Vector3.zero);
			// The first spawn reuses the cached trap, and the second needs a new one.
			Assert.Same(cached, trap);
			Assert.NotSame(trap, second);
			AssertNear(new Vector3(1f, 0f, 2f), trap.Position);

			level.Traps.DespawnAll();
			Assert.False(trap.gameObject.activeSelf || second.gameObject.activeSelf);
			// After DespawnAll, a spawn reuses one of the two hidden traps, so the pool still
			// holds 2.
			Assert.Contains(level.Traps.SpawnTrap(Vector3.one), new[] { trap, second });
			Assert.Equal(2, level.Traps.GetComponentsInChildren<Trap>(true).Length);
		}

		[Fact]
		public void Radar_ContactShowsTheMarker_ThenTheDistance_ForcedDisableHidesIt()
		{
			var level = Level.Start();
			Messages.Send(MessageID.Radar.Contact, level.Enemy, level.Enemy);
			var marker = Marker(level);
			Assert.Equal("Contact!", Text(marker, "Text"));
			// The marker sits at the enemy's screen point, within 0.5 units.
			AssertNear(Camera.main.WorldToScreenPoint(level.Enemy.Position), marker.transform.position, 0.5f);

			level.Frames(1.1f);
			// After 1.1 s the contact label gives way to the distance, 20 m.
			Assert.Equal("20 m", Text(marker, "Text"));

			// Disabled with false leaves the radar working, so a new contact still shows the
			// marker; with true the marker hides at once.
			Messages.Send(MessageID.Radar.Disabled, null, false);
			Messages.Send(MessageID.Radar.Contact, level.Enemy, level.Enemy);
			level.Frames(0.5f);
			Assert.True(marker.gameObject.activeSelf);

			Messages.Send(MessageID.Radar.Disabled, null, true);
			Assert.False(marker.gameObject.activeSelf);
		}

		[Fact]
		public void WishCounter_CountsWishes_FinishedLook_ClickOpensPauseAndEndsTheHint()
		{
			// Prefs are static and saved to a file, so they are cleared and the empty set is saved
			// first; otherwise state left by an earlier test or run could already have hidden the
			// hint.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			var level = Level.Start();
			Assert.True(level.WishCounter.GetComponentInChildren<TweenTransforms>("ImageHint", true).gameObject.activeSelf);

			level.Cake.Interact(level.Player);
			Assert.Equal("1", Text(level.WishCounter, "TextCurrent"));
			level.Teddy.Interact(level.Player);
			Assert.Equal("2", Text(level.WishCounter, "TextCurrent"));
			// With both wishes collected the counter reads 2, all its texts are green and the exit
			// icon is shown.
			Assert.All(level.WishCounter.GetComponentsInChildren<Text>(), text => Assert.Equal(Color.green, text.color));
			Assert.True(level.WishCounter.GetComponentInChildren<Image>("IconExit", true).gameObject.activeSelf);

			((IPointerClickHandler)level.WishCounter).OnPointerClick(new PointerEventData(null));
			Assert.True(level.PauseView.IsOpen);
			level = Level.Start();
			Assert.False(level.WishCounter.GetComponentInChildren<TweenTransforms>("ImageHint", true).gameObject.activeSelf);
		}

		[Fact]
		public void WishList_MarksCollectedWishesFinishedAndLast()
		{
			var level = Level.Start();
			level.Cake.Interact(level.Player);
			Messages.Send(MessageID.Player.Initialized, level.Player);

			level.Frontend.Show<PauseView>();

			var items = level.PauseView.GetComponentsInChildren<WishListItemControl>().Where(item => item.Settings != null).ToList();
			var cake = items.Single(item => item.Settings.ID == "cake");
			Assert.True(cake.IsFinished);
			// A finished wish is moved to the end of its list: with three children, for example,
			// its sibling index is 2.
			Assert.Equal(cake.transform.parent.childCount - 1, cake.RectTransform.GetSiblingIndex());
			Assert.False(items.Single(item => item.Settings.ID == "teddy").IsFinished);
		}

		[Fact]
		public void InAppItem_ShowsItsTextsAndStates_AndReportsABuyClick()
		{
			var level = Level.Start();
			var item = level.InAppItem;
			InAppItem clicked = null;
			item.BuyClick = sender => clicked = sender;
			Assert.Equal("Remove ads", Text(item, "TextHeader"));
			Assert.Equal("Play without ads.", Text(item, "TextDescription"));

			item.SetOwnedState();
			Assert.Equal("Owned", Text(item, "TextPrice"));
			// In the owned state a buy click reports nothing; once a price is set, a click reports
			// the item itself.
			Click(item, "ButtonBuy");
			Assert.Null(clicked);
			item.SetLoadingState();
			Assert.Equal("Loading...", Text(item, "TextPrice"));
			item.SetPriceState("0.99");
			Assert.Equal("0.99", Text(item, "TextPrice"));
			Click(item, "ButtonBuy");
			Assert.Same(item, clicked);
		}

		[Fact]
		public void OptionsView_MusicAtOnce_SensitivityOnClose_ExitOpensTheDialog()
		{
			var level = Level.Start();
			var view = level.Frontend.Show<OptionsView>();
			var music = view.GetComponentInChildren<Slider>("SliderMusicVolume");
			var sensitivity = view.GetComponentInChildren<Slider>("SliderSensitivity");
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(0.8f, music.value, 3);
			// Sensitivity runs from 0.1 to 2 and starts at 1, and music starts at 0.8.
			Assert.Equal((0.1f, 2f, 1f), (sensitivity.minValue, sensitivity.maxValue, sensitivity.value));

			music.value = 0.3f;
			sensitivity.value = 1.5f;
			// Music volume applies at once, 0.3, but the director keeps sensitivity at 1 until the
			// view closes, when 1.5 is applied.
			Assert.Equal(0.3f, level.Director.MusicVolume);
			Assert.Equal(1f, level.Director.LookSensitivity);
			Click(view, "ButtonExit");
			// Exit opens the exit dialog on top and leaves the options view open.
			Assert.True(level.ExitGameView.IsOpen && view.IsOpen);

			Click(view, "ButtonBack");
			Assert.False(view.IsOpen);
			Assert.Equal(1.5f, level.Director.LookSensitivity);
		}

		[Fact]
		public void PauseView_PausesWithInventoryAndWishes_BackResumes()
		{
			var level = Level.Start();
			level.PokerTable.Interact(level.Player);
			var options = level.Frontend.Show<OptionsView>();

			var view = level.Frontend.Show<PauseView>();
			// Showing the pause view closes the options view and keeps time stopped.
			Assert.False(options.IsOpen);
			Assert.Equal(0f, Time.timeScale);
			// The chip from the poker table is listed as Poker chip x1.
			Assert.Equal("Poker chip x1", Text(view.GetComponentInChildren<InventoryControl>(), "Text"));
			Assert.True(view.GetComponentInChildren<HUDWishListControl>() != null);

			Click(view, "ButtonBack");
			Assert.False(view.IsOpen);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void RespawnView_FadesIn_AndClosesOnlyAfterFadingOut()
		{
			var level = Level.Start();
			var view = level.Frontend.Show<RespawnView>();
			level.Frames(0.6f);
			// 0.6 s is enough to fade fully in, to alpha 1.
			Assert.Equal(1f, view.GetComponent<Image>().color.a);

			view.Close();
			level.Frames(0.3f);
			// Closing fades out first: at 0.3 s the view is open and partly transparent, and by
			// 0.7 s it has closed.
			Assert.True(view.IsOpen);
			Assert.InRange(view.GetComponent<Image>().color.a, 0.01f, 0.99f);
			level.Frames(0.4f);
			Assert.False(view.IsOpen);
		}

		[Fact]
		public void IAPData_PairsTheItemsSettingsWithItsProduct()
		{
			var level = Level.Start();
			var product = new StoreProduct();

			var data = new IAPData(level.InAppItem.Settings, product);

			// IAPData keeps the item's settings, here remove_ads, and the very product object
			// passed in.
			Assert.Equal("remove_ads", data.Settings.ID);
			Assert.Same(product, data.StoreProduct);
		}

		[Fact]
		public void Exit_TheExitObjectAndTheDialogFinishTheGame()
		{
			var level = Level.Start();
			level.Cake.Interact(level.Player);
			level.Teddy.Interact(level.Player);
			// With both wishes collected the exit object succeeds and finishes the scene with
			// ExitReached.
			Assert.True(level.Exit.Interact(level.Player));
			Assert.True(level.Scene.IsFinished);
			Assert.Equal(EExitGameReason.ExitReached, level.Scene.ExitReason);

			level = Level.Start();
			level.Frontend.ShowDialog<ExitGameView>();
			// Back closes the dialog without finishing; Exit finishes the scene with the reason
			// Exit.
			Click(level.ExitGameView, "ButtonBack");
			Assert.False(level.ExitGameView.IsOpen || level.Scene.IsFinished);
			level.Frontend.ShowDialog<ExitGameView>();
			Click(level.ExitGameView, "ButtonExit");
			Assert.True(level.Scene.IsFinished);
			Assert.Equal(EExitGameReason.Exit, level.Scene.ExitReason);
		}
	}
}
