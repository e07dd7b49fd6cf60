/*
 * Runs whole-game scenarios on the Engine frame loop. Each test opens a game with Game, advances
 * simulated time with Wait, and acts through Turn, Run commands or direct calls before checking
 * player stats, HUD bars, open windows and scene indices. The static properties below are
 * expression-bodied, so each read looks the object up again by name and follows the fresh objects
 * after a reload.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
	static Player player => Get<Player> ("Player");
	static GameGUIWindows hud => Get<GameGUIWindows> ("GameGUIWindows");
	static GameController controller => Get<GameController> ("GameController");
	static string title => Get<Text> ("NightCountText").text;

	[Fact]
	public void NightsRunFromNight1ToLastNightThenTheGameIsWon ()
	{
		Game ();
		Assert.True (hud.TimerBar.fillAmount > 0.99f);
		Wait (1f);
		Assert.Equal ("Night 1", title);
		// Timer is private, so reflection sets it to 0.1 to end Night 1 within the next 1.2 s wait
		// instead of after its full length.
		typeof (GameController).GetField ("Timer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (controller, 0.1f);
		Wait (1.2f);
		Assert.Equal ("Night 2", title);
		Assert.True (hud.TimerBar.fillAmount > 0.99f);
		// From Night 2, three more calls reach the fifth night, whose title reads Last Night;
		// WinWindow stays shut until one further call goes past it.
		for (int i = 0; i < 3; i++)
			controller.NextNight ();
		Wait (1.1f);
		Assert.Equal ("Last Night", title);
		Assert.False (Open ("WinWindow"));
		controller.NextNight ();
		Assert.True (Open ("WinWindow"));
	}

	[Fact]
	public void FoodAndLightDrainIntoTheBarsAndPulseWhenLow ()
	{
		Game ();
		Wait (2f);
		// If both stats start at 100, these ranges after 2 s allow a drain of 0.5 to 0.65 food and
		// 0.3 to 0.4 energy a second.
		Assert.InRange (player.food, 98.7f, 99f);
		Assert.InRange (player.lightenergy, 99.2f, 99.4f);
		Assert.Equal (player.food / 100, hud.Satiety.fillAmount, 3);
		Assert.Equal (player.lightenergy / 100, hud.Energy.fillAmount, 3);
		Assert.Null (hud.SatietyPulsar.state);
		player.food = 20;
		player.lightenergy = 20;
		Wait (0.02f);
		Assert.Equal ("Pulsar", hud.SatietyPulsar.state);
		Assert.Equal ("Pulsar", hud.TextEnergyPulsar.state);
		Assert.Equal (8f * 0.2f + 0.1f, player.flashlight.spotlight.intensity, 2);
	}

	[Fact]
	public void FlashlightIntensityFollowsEnergyAndFlickersOnce ()
	{
		Game ();
		player.flashlight.RefreshIntensity (0.5f);
		// Half energy gives 8 × 0.5 + 0.1 = 4.1, as 20 energy gave 8 × 0.2 + 0.1 = 1.7 above, but
		// 0.7 gives the full 8, so the linear rule stops somewhere between 0.5 and 0.7.
		Assert.Equal (4.1f, player.flashlight.spotlight.intensity, 3);
		player.flashlight.RefreshIntensity (0.7f);
		Assert.Equal (8f, player.flashlight.spotlight.intensity);
		player.StartFlashLightScenario (FlashLightScenarioState.AnimNoise);
		Wait (0.06f);
		Assert.False (player.flashlight.spotlight.enabled);
		// A second start while the flicker runs does not keep the light off: it is on again 0.06 s
		// later, and the scenario has ended within another 0.14 s.
		player.StartFlashLightScenario (FlashLightScenarioState.AnimNoise);
		Wait (0.06f);
		Assert.True (player.flashlight.spotlight.enabled);
		Wait (0.14f);
		Assert.Equal (FlashLightScenarioState.None, player.flashlight.stateFlashLight);
		Assert.True (player.flashlight.spotlight.enabled);
	}

	[Fact]
	public void StarvationCostsOneHpASecondUntilDeathOpensTheLoseWindowOnce ()
	{
		Game ();
		player.food = 0;
		player.hp = 50;
		Wait (3f);
		// One hp a second from 50 gives 47 after 3 s; the range also accepts one more second's
		// loss, 46.
		Assert.InRange (player.hp, 46, 47);
		player.hp = 2;
		Wait (2.5f);
		Assert.Equal (0, player.hp);
		Assert.True (Open ("LoseWindow"));
		Assert.False (Open ("GameGUIWindows"));
		Assert.False (player.pistol.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (1, Count (log.ToString (), "YouLose"));
	}

	[Fact]
	public void LookingAtAThingShowsItsButtonOnceAndLookingAwayHidesIt ()
	{
		Game ();
		int starts = 0, ends = 0;
		player.StartSeeEvent += tag => starts++;
		player.EndSeeEvent += tag => ends++;
		Assert.True (Open ("bEat"));
		Wait (0.5f);
		Assert.Equal (0, starts);
		// Headings from the start are 0 Food, 90 Ammo, 45 TV and -45 nothing; the trace 90 → -45 →
		// 45 → 0, then a pitch up, gives starts Ammo, TV, Eat = 3 and ends Food, Ammo, TV, Eat =
		// 4, the first bEat counting as no start because it showed before the handlers were added.
		Turn (90);
		Assert.True (Open ("bGetAmmo"));
		Assert.False (Open ("bEat"));
		Assert.Equal ((1, 1), (starts, ends));
		Turn (-135);
		Assert.False (Open ("bGetAmmo"));
		Assert.Equal ((1, 2), (starts, ends));
		Turn (90);
		Assert.True (Open ("bWatchTV"));
		Turn (-45);
		Assert.True (Open ("bEat"));
		Run ("axis Mouse Y 45");
		Wait (0.02f);
		Run ("axis Mouse Y 0");
		Wait (0.04f);
		Assert.False (Open ("bEat"));
		Assert.Equal ((3, 4), (starts, ends));
	}

	[Fact]
	public void PickupsGiveTheirAmountAndGo ()
	{
		Game ();
		player.food = 10;
		Run ("click bEat");
		// Food goes from 10 to about 60, so the pickup adds 50; the range leaves room for a little
		// drain.
		Assert.InRange (player.food, 59.9f, 60f);
		Turn (90);
		Run ("click bGetAmmo");
		Assert.Equal ("12", player.AmmoTextCount.text);
		Turn (90);
		player.hp = 50;
		Run ("click bGetAid");
		Assert.Equal (80, player.hp);
		Assert.Equal (0.8f, hud.HP.Value);
		Turn (90);
		player.lightenergy = 10;
		Run ("click bGetEnergy");
		Assert.InRange (player.lightenergy, 59.9f, 60f);
		// The taken pickups are gone only after a wait, since Destroy takes effect at the end of a
		// frame.
		Wait (0.1f);
		foreach (var pickup in new [] { "Food", "Ammo", "Aid", "Energy" })
			Assert.Null (Engine.Find (pickup));
	}

	[Fact]
	public void PickupNeedsItsOwnTagWithinReach ()
	{
		Game ();
		// Pressing Ammo while looking at Food gives nothing, and from (0, 0, -7) the Food press is
		// out of reach.
		controller.PressbGetResourceHandler (Tags.Ammo);
		Assert.Equal ("0", player.AmmoTextCount.text);
		player.transform.position = new Vector3 (0, 0, -7);
		player.food = 10;
		controller.PressbGetResourceHandler (Tags.Food);
		Assert.Equal (10, player.food);
	}

	[Fact]
	public void CamerasArePlacedOnTheWallAndTakenBack ()
	{
		Game ();
		var cameras = Get<GameVideoCameraController> ("GameVideoCameraController");
		Turn (-45);
		Run ("click bSetCamera");
		Assert.Equal ("2", cameras.CameraCount.text);
		var placed = cameras.ActiveCameras [0];
		Assert.True (placed.gameObject.activeSelf);
		// Facing the wall at -45, the camera looks back into the room at -45 + 180 = 135, with a
		// sweep of 135 ± 25, from 110 to 160.
		Assert.Equal (135f, placed.transform.eulerAngles.y, 1);
		Assert.Equal ((110f, 160f), (placed.minAngle, placed.maxAngle));
		Wait (0.1f);
		Assert.True (Open ("bRemoveCamera"));
		Run ("click bSetCamera");
		Assert.Equal (2, cameras.Cameras.Count);
		Run ("click bRemoveCamera");
		Assert.False (placed.gameObject.activeSelf);
		// Taking a camera back nulls its slot rather than shifting the list, so slot numbers stay
		// put and the pool returns to 3.
		Assert.Null (cameras.ActiveCameras [0]);
		Assert.Equal (3, cameras.Cameras.Count);
		Assert.Equal ("3", cameras.CameraCount.text);
		player.transform.position = new Vector3 (50, 0, 50);
		Wait (0.02f);
		Run ("click bSetCamera");
		Assert.Equal (3, cameras.Cameras.Count);
		for (int i = 0; i < 3; i++)
			cameras.SetCameraToPosition (Vector3.zero, Quaternion.identity);
		placed.CameraDestroy ();
		Assert.Equal ("1", cameras.CameraCount.text);
	}

	[Fact]
	public void CameraPoolEmptiesAndTheTvWrapsOverEmptySlots ()
	{
		// The last-shown slot is static, so it is reset here and keeps its value across the second
		// Game below.
		SaveController.IDLastShowedCamera = 0;
		Game ();
		var cameras = Get<GameVideoCameraController> ("GameVideoCameraController");
		for (int i = 0; i < 4; i++)
			cameras.SetCameraToPosition (new Vector3 (i * 3, 1, 5), Quaternion.identity);
		Assert.Empty (cameras.Cameras);
		cameras.RemoveCamera (cameras.ActiveCameras [1]);
		Turn (45);
		Run ("click bWatchTV");
		Assert.True (Open ("WatchTVWindow"));
		Assert.False (Get<Camera> ("PlayerCamera").enabled);
		Assert.True (cameras.ActiveCameras [0].ActiveCamera);
		// With slot 1 emptied, Prev from slot 0 wraps to slot 2 (Camera 3), then moves to empty
		// slot 1, which shows the default camera under the name Camera 2.
		Run ("click bPrevCamera");
		Assert.Equal ("Camera 3", Get<Text> ("CameraNameText").text);
		Assert.False (cameras.ActiveCameras [0].ActiveCamera);
		Assert.True (cameras.ActiveCameras [2].ActiveCamera);
		Run ("click bPrevCamera");
		Assert.Equal ("Camera 2", Get<Text> ("CameraNameText").text);
		Assert.True (cameras.DefaultCamera.activeSelf);
		Run ("click bNextCamera");
		Run ("click bNextCamera");
		Assert.Equal ("Camera 1", Get<Text> ("CameraNameText").text);
		Assert.False (cameras.DefaultCamera.activeSelf);
		Run ("click bNextCamera");
		Run ("click bCloseWindow");
		Assert.True (Open ("GameGUIWindows"));
		Assert.True (Get<Camera> ("PlayerCamera").enabled);
		Assert.False (cameras.DefaultCamera.activeSelf);
		Assert.Equal (1, SaveController.IDLastShowedCamera);
		Game ();
		Turn (45);
		Run ("click bWatchTV");
		Assert.True (Get<GameVideoCameraController> ("GameVideoCameraController").DefaultCamera.activeSelf);
		Assert.Contains ("Start Camera: 1", log.ToString ().Substring (log.ToString ().LastIndexOf ("Start Camera")));
	}

	[Fact]
	public void PistolFiresOnlyWithAmmoAndWhenReady ()
	{
		Game ();
		Run ("click bFire");
		// With no ammo the pistol plays NoAmmo; after AddAmmo one shot leaves 29, and a second
		// shot is refused until 0.52 s have passed.
		Assert.Equal ("NoAmmo", player.pistol.pistolSource.clip.name);
		Run ("menu GameController AddAmmo");
		Run ("click bFire");
		Assert.Equal ("29", player.AmmoTextCount.text);
		Assert.Equal ("Fire", player.pistol.pistolSource.clip.name);
		Run ("click bFire");
		Assert.Equal ("29", player.AmmoTextCount.text);
		Wait (0.52f);
		Run ("click bFire");
		Assert.Equal ("28", player.AmmoTextCount.text);
	}

	[Fact]
	public void PauseFreezesTheNightAndResumeRestartAndMenuGoOn ()
	{
		Game ();
		Run ("click bPause");
		Assert.True (Open ("PauseWindow"));
		Assert.Equal ("Pause", Get<Text> ("PauseLabel").text);
		// Engine scales deltaTime by timeScale, so at 0 a 1 s wait moves neither the night timer
		// nor food.
		Assert.Equal (0, Time.timeScale);
		float timer = hud.TimerBar.fillAmount, food = player.food;
		Wait (1f);
		Assert.Equal ((timer, food), (hud.TimerBar.fillAmount, player.food));
		Run ("click bResume");
		Assert.True (Open ("GameGUIWindows"));
		Assert.Equal (1, Time.timeScale);
		Run ("click bPause");
		Run ("click bRestart");
		// SceneManager.LoadScene only marks the scene, and the load runs at the end of the next
		// Frame, hence the short wait before checking.
		Wait (0.02f);
		Assert.Equal ((1, 1f), (Engine.scene, Time.timeScale));
		Assert.True (Open ("GameGUIWindows"));
		Run ("click bPause");
		Run ("click bToMenu");
		Wait (0.02f);
		Assert.Equal ((0, 1f), (Engine.scene, Time.timeScale));
	}

	[Fact]
	public void RewardedTopUpsFillUpBehindThePriceWindowAndTheAdButtonsReturnAfter30s ()
	{
		Game ();
		player.hp = 40;
		Wait (0.02f);
		Run ("click bWantAddHP");
		Assert.Contains ("Ad shown: Rewarded", log.ToString ());
		Assert.Equal ("YOU'VE GOT FULL HEALTH", Get<Text> ("PriceLabel").text);
		Assert.Equal ((100f, 1f), (player.hp, hud.HP.Value));
		Assert.Equal (0, Time.timeScale);
		Assert.False (Open ("bWantAddFood"));
		Run ("click bResume");
		Assert.False (Open ("PriceWindow"));
		Assert.True (Open ("GameGUIWindows"));
		player.food = 10;
		Run ("menu GameController AddFood");
		Assert.Equal (100, player.food);
		Run ("click bResume");
		player.lightenergy = 10;
		controller.PressWantAddEnergy ();
		Assert.Equal ("YOU'VE GOT FULL ENERGY", Get<Text> ("PriceLabel").text);
		Run ("click bResume");
		// The ad buttons are still hidden after 29.5 s and are back by 30.1 s.
		Wait (29.5f);
		Assert.False (Open ("bWantAddHP"));
		Wait (0.6f);
		Assert.True (Open ("bWantAddHP"));
	}

	[Fact]
	public void WinAndLoseWindowsLeadBackToTheMenuOrAgain ()
	{
		Game ();
		Run ("menu GameController Win");
		Assert.True (Open ("WinWindow"));
		Run ("click bRateUs");
		Run ("click bMoreGames");
		Assert.Equal (2, Count (log.ToString (), "OpenURL"));
		Run ("click bGoToMainMenu");
		Wait (0.02f);
		Assert.Equal (0, Engine.scene);
		Game ();
		Run ("menu GameController Lose");
		Assert.True (Open ("LoseWindow"));
		Assert.False (Open ("WinWindow"));
		Wait (0.5f);
		Assert.True (Get<Image> ("DamageImage").color.a > 0);
		Run ("click bRestart");
		Wait (0.02f);
		Assert.Equal (1, Engine.scene);
		Run ("menu GameController Lose");
		Run ("click bGoToChooseLevel");
		Wait (0.02f);
		Assert.Equal (0, Engine.scene);
	}

	[Fact]
	public void HomeArrowPointsHomeOrStandsUpNearIt ()
	{
		Game ();
		// The arrow's z follows the player's heading: 270 at the start, 270 + 45 = 315 after
		// turning, and 90 near home at (0, 0, -6).
		Assert.Equal (270f, player.ArrowHome.eulerAngles.z, 1);
		Turn (45);
		Assert.Equal (315f, player.ArrowHome.eulerAngles.z, 1);
		player.transform.position = new Vector3 (0, 0, -6);
		Wait (0.02f);
		Assert.Equal (90f, player.ArrowHome.eulerAngles.z, 1);
	}
}
