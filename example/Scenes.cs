/*
 * Builds each scene's object tree in code. Menu makes the menu canvas and its buttons; Game makes
 * the ground, player, pickups, enemy, HUD, pop-up windows and video-camera pool; VideoCamera
 * builds one camera object. Make and Add create named, tagged, possibly inactive objects, and
 * Button registers a method as the click listener that Program's click command invokes. Objects
 * are linked by assigning script fields directly, so every reference the game scripts read is set
 * here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Scene 0 (menu) and scene 1 (game), built in code as the engine would load them from the scene files. Each object is
/// named after its script's class, each pickup after its tag, each button after the field that holds it or "b" and the
/// method it calls.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The position is applied after SetParent, so it is local to the parent, or a world position
	/// when parent is null; the active flag is set last.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, Vector3 position = default, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject (name) { tag = tag };
		g.transform.SetParent (parent);
		g.transform.localPosition = position;
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Creates a fresh object named name and adds one component of type T, which the caller then
	/// wires through its fields.
	/// </summary>
	static T Add<T> (string name, Transform parent = null, bool active = true) where T : Component, new() => Make (name, parent, active: active).AddComponent<T> ();

	/// <summary>
	/// The action becomes the button's only listener, and it is what onClick.Invoke runs when
	/// Program clicks a button by name.
	/// </summary>
	static Button Button (string name, Transform parent, UnityAction action, bool active = true)
	{
		var b = Add<Button> (name, parent, active);
		b.onClick.AddListener (action);
		return b;
	}

	static AudioClip Clip (string name) => new AudioClip { name = name };

	/// <summary>
	/// The menu scene: MainController holds the main window and the loading window, which starts
	/// inactive, and the main window holds the sound toggle.
	/// </summary>
	public static void Menu ()
	{
		var canvas = Make ("Canvas").transform;
		var main = Add<MainController> ("MainController");
		main.mainWindow = Add<MainWindow> ("MainWindow", canvas);
		main.LoadingWindow = Make ("LoadingWindow", canvas, active: false);
		var window = main.mainWindow.transform;
		// The sound toggle's Button, Image and bSoundMusic share one object; the image starts on
		// the On sprite, which Show prints as the sound sprite.
		var sound = Button ("bSound", window, main.mainWindow.Press_bSound).gameObject;
		var image = sound.AddComponent<Image> ();
		main.mainWindow.bSound = sound.AddComponent<bSoundMusic> ();
		image.sprite = main.mainWindow.bSound.On = new Sprite { name = "SoundOn" };
		main.mainWindow.bSound.Off = new Sprite { name = "SoundOff" };
		// Play and Close call MainController, while Rate Us and More Games call the main window.
		Button ("bPlay", window, main.PressPlay);
		Button ("bClose", window, main.PressClose);
		Button ("bRateUs", window, main.mainWindow.PressRateUs);
		Button ("bMoreGames", window, main.mainWindow.PressMoreGames);
	}

	public static void Game ()
	{
		// A 400 by 400 box one unit deep whose center sits at y -0.5, so its top face lies at y 0,
		// where downward rays and NavMesh.SamplePosition find ground.
		var ground = Make ("Ground", tag: "Terrain").AddComponent<BoxCollider> ();
		ground.center = new Vector3 (0, -0.5f, 0);
		ground.size = new Vector3 (400, 1, 400);

		var controller = Add<GameController> ("GameController");
		var player = controller.player = Add<Player> ("Player");
		player.gameObject.AddComponent<Rigidbody> ();
		player.fps = player.gameObject.AddComponent<FirstPersonController> ();
		// Camera at eye height 1.6 above the player, tagged MainCamera so that Camera.main finds
		// it while it is enabled.
		player.PlayerCamera = Make ("PlayerCamera", player.transform, new Vector3 (0, 1.6f, 0), "MainCamera").AddComponent<Camera> ();
		// The flashlight and pistol hang under the player camera, so they turn with the view.
		player.flashlight = Add<FlashLight> ("FlashLight", player.PlayerCamera.transform);
		player.flashlight.spotlight = player.flashlight.gameObject.AddComponent<Light> ();
		player.pistol = Add<Pistol> ("Pistol", player.PlayerCamera.transform);
		var pistol = player.pistol.gameObject;
		pistol.AddComponent<Rigidbody> ();
		player.pistol.pistolSource = pistol.AddComponent<AudioSource> ();
		player.pistol.anim = pistol.AddComponent<Animator> ();
		// Once played, the pistol animator sends EndAnimationEvent to the pistol object every 0.5
		// seconds of scaled time.
		player.pistol.anim.eventName = "EndAnimationEvent";
		player.pistol.anim.clipLength = 0.5f;
		player.pistol.particle = Make ("Particle", pistol.transform);
		player.pistol.FireClip = Clip ("Fire");
		player.pistol.noAmmoClip = Clip ("NoAmmo");
		// Home has no parent, so it sits at world z -8, behind the start point.
		player.Home = Make ("Home", null, new Vector3 (0, 0, -8)).transform;

		// Four pickups circle the origin 3 units out at eye height; each is named and tagged after
		// its kind, has a unit box collider and holds its amount in GameResource.Count.
		foreach (var (tag, position, count) in new [] {
			("Food", new Vector3 (0, 1.6f, 3), 50), ("Ammo", new Vector3 (3, 1.6f, 0), 12),
			("Aid", new Vector3 (0, 1.6f, -3), 30), ("Energy", new Vector3 (-3, 1.6f, 0), 50) })
		{
			var pickup = Make (tag, null, position, tag);
			pickup.AddComponent<BoxCollider> ();
			pickup.AddComponent<GameResource> ().Count = count;
		}
		// The TV lies on the diagonal between the Food and Ammo pickups.
		Make ("TV", null, new Vector3 (2.1f, 1.6f, 2.1f), "TV").AddComponent<BoxCollider> ();
		// The wall box spans 1 by 3 by 1 and is centered at height 1.5, so it stands from the
		// ground up to 3.
		Make ("Wall", null, new Vector3 (-2.5f, 1.5f, 2.5f)).AddComponent<BoxCollider> ().size = new Vector3 (1, 3, 1);

		// The enemy starts 80 units ahead of the player along z and holds a direct reference to
		// the player.
		var enemy = controller.enemy = Add<Enemy> ("Enemy");
		var monster = enemy.gameObject;
		monster.tag = "Enemy";
		enemy.transform.position = new Vector3 (0, 0, 80);
		enemy.player = player;
		enemy.agent = monster.AddComponent<NavMeshAgent> ();
		enemy.anim = monster.AddComponent<Animator> ();
		enemy.anim.eventName = "EndAnimationClip";
		enemy.RoarSourse = monster.AddComponent<AudioSource> ();
		// The body box is 3 tall and centered at 1.5, so it spans the ground up to 3 and is what
		// solid raycasts such as shots can hit.
		var body = monster.AddComponent<BoxCollider> ();
		body.center = new Vector3 (0, 1.5f, 0);
		body.size = new Vector3 (1.5f, 3, 1.5f);
		var sight = monster.AddComponent<BoxCollider> ();
		sight.isTrigger = true;
		sight.size = new Vector3 (20, 6, 20);
		// Hand and Head are local offsets on the enemy and move with it.
		enemy.PositionHand = Make ("Hand", enemy.transform, new Vector3 (0.6f, 1.5f, 0.5f)).transform;
		enemy.PositionHead = Make ("Head", enemy.transform, new Vector3 (0, 2.8f, 0)).transform;
		enemy.RoarsAudioClips = new [] { Clip ("Roar1"), Clip ("Roar2") };
		enemy.AttackAudioClips = new [] { Clip ("Attack1"), Clip ("Attack2") };
		enemy.RageAudioClip = Clip ("Rage");
		enemy.SuperRoar = Clip ("SuperRoar");
		// Three retreat points 150 units out at the far corners and behind; Select's index names
		// their objects RunAwayPoint1 to RunAwayPoint3.
		enemy.RunAwayPoints = new [] { new Vector3 (150, 0, 150), new Vector3 (-150, 0, 150), new Vector3 (0, 0, -150) }
			.Select ((p, i) => Make ("RunAwayPoint" + (i + 1), null, p).transform).ToArray ();

		var canvas = Make ("Canvas").transform;
		var gui = controller.gameGUIController = Add<GameGUIController> ("GameGUIController", canvas);
		var hud = gui.gameGUIWindow = Add<GameGUIWindows> ("GameGUIWindows", canvas);
		// The CanvasGroup on the HUD gives the game scripts one alpha and raycast switch for the
		// whole HUD.
		hud.NavUI = hud.gameObject.AddComponent<CanvasGroup> ();
		// The HP bar has a main fill and a trailing fill; Show reads only the main fill.
		hud.HP = Add<NiceFillBar> ("HP", hud.transform);
		hud.HP.main_fill = Add<Image> ("HPFill", hud.HP.transform);
		hud.HP.aux_fill = Add<Image> ("HPTrail", hud.HP.transform);
		hud.HP.animation_speed = 1f;
		hud.Satiety = Add<Image> ("FoodBar", hud.transform);
		hud.Energy = Add<Image> ("EnergyBar", hud.transform);
		hud.TimerBar = Add<Image> ("TimerBar", hud.transform);
		// Pulse animators sit on the bar objects themselves, while the food and energy text pulses
		// get objects of their own.
		hud.HPpulsar = hud.HP.gameObject.AddComponent<Animator> ();
		hud.SatietyPulsar = hud.Satiety.gameObject.AddComponent<Animator> ();
		hud.EnergyPulsar = hud.Energy.gameObject.AddComponent<Animator> ();
		hud.TextFoodPulsar = Add<Animator> ("FoodText", hud.transform);
		hud.TextEnergyPulsar = Add<Animator> ("EnergyText", hud.transform);
		player.AmmoTextCount = Add<Text> ("AmmoText", hud.transform);
		player.ArrowHome = Make ("ArrowHome", hud.transform).transform;
		// Pause, Add Time, Fire and Set Camera are always present on the HUD.
		Button ("bPause", hud.transform, hud.PressPause);
		Button ("bAddTime", hud.transform, hud.PressWantAddTime);
		Button ("bFire", hud.transform, player.Attack);
		Button ("bSetCamera", hud.transform, controller.SetCamera);
		// The six context buttons start inactive and are kept in HUD fields rather than looked up
		// by name.
		hud.bWatchTV = Button ("bWatchTV", hud.transform, hud.PressButtonWatchTV, false);
		hud.bRemoveCamera = Button ("bRemoveCamera", hud.transform, hud.PressButtonRemoveCamera, false);
		hud.bEat = Button ("bEat", hud.transform, hud.PressButtonEatFood, false);
		hud.bGetAmmo = Button ("bGetAmmo", hud.transform, hud.PressButtonAmmo, false);
		hud.bGetAid = Button ("bGetAid", hud.transform, hud.PressButtonAid, false);
		hud.bGetEnergy = Button ("bGetEnergy", hud.transform, hud.PressButtonEnergy, false);
		// The three Want Add buttons are held by GameController as an array of their objects.
		controller.ButtonsADS = new [] {
			Button ("bWantAddHP", hud.transform, controller.PressWantAddHP).gameObject,
			Button ("bWantAddFood", hud.transform, controller.PressWantAddFood).gameObject,
			Button ("bWantAddEnergy", hud.transform, controller.PressWantAddEnergy).gameObject };

		var effects = gui.effectWindow = Add<EffectWindow> ("EffectWindow", canvas);
		effects.CameraPlayer = player.PlayerCamera.transform;
		effects.PersanController = player.fps;
		effects.DamageImage = player.damageImage = Add<Image> ("DamageImage", effects.transform);
		// The damage overlay starts fully transparent red.
		effects.DamageImage.color = new Color (1, 0, 0, 0);
		var title = effects.nightCountText = Add<NightCountText> ("NightCountText", effects.transform);
		title.countDownText = title.gameObject.AddComponent<Text> ();
		title.anim = title.gameObject.AddComponent<Animator> ();
		// Once played, the title animator sends AnimationEndPlay every 3 seconds.
		title.anim.eventName = "AnimationEndPlay";
		title.anim.clipLength = 3f;
		title.FontSize = 60;

		// The TV, pause and price windows start inactive, each with its own label or camera-name
		// text and buttons.
		var tv = gui.watchTVWindow = Add<WatchTVWindow> ("WatchTVWindow", canvas, false);
		tv.CameraNameText = Add<Text> ("CameraNameText", tv.transform);
		Button ("bNextCamera", tv.transform, tv.PressNextCamera);
		Button ("bPrevCamera", tv.transform, tv.PressPrevCamera);
		Button ("bCloseWindow", tv.transform, tv.PressCloseWindow);

		var pause = gui.pauseWindow = Add<PauseWindow> ("PauseWindow", canvas, false);
		pause.LabelText = Add<Text> ("PauseLabel", pause.transform);
		Button ("bResume", pause.transform, pause.PressResume);
		Button ("bRestart", pause.transform, pause.PressRestart);
		Button ("bToMenu", pause.transform, pause.PressToMenu);

		var price = gui.priceWindow = Add<PriceWindow> ("PriceWindow", canvas, false);
		price.LabelText = Add<Text> ("PriceLabel", price.transform);
		Button ("bResume", price.transform, price.PressResume);

		// Win and lose windows sit inactive under an inactive Results parent, so either counts as
		// active in hierarchy only when both it and Results are active; each keeps Results in
		// Parent.
		var results = Make ("Results", canvas, active: false);
		var win = gui.winWindow = Add<WinWindow> ("WinWindow", results.transform, false);
		win.Parent = results;
		Button ("bGoToChooseLevel", win.transform, win.PressGoToChooseLevel);
		Button ("bGoToMainMenu", win.transform, win.PressGoToMainMenu);
		Button ("bRateUs", win.transform, win.PressRateUs);
		Button ("bMoreGames", win.transform, win.PressMoreGames);
		var lose = gui.loseWindow = Add<LoseWindow> ("LoseWindow", results.transform, false);
		lose.Parent = results;
		Button ("bRestart", lose.transform, lose.PressRestart);
		Button ("bGoToChooseLevel", lose.transform, lose.PressGoToChooseLevel);

		var cameras = controller.videoCamerasController = Add<GameVideoCameraController> ("GameVideoCameraController");
		cameras.MainCamera = player.PlayerCamera;
		cameras.CameraCount = Add<Text> ("CameraCount", hud.transform);
		// The count text starts at 3, matching the three pooled cameras built below.
		cameras.CameraCount.text = "3";
		// The night light starts inactive and has no parent; every video camera shares it.
		cameras.DLNV = Add<Light> ("DLNV", null, false);
		var pool = Make ("CameraPool").transform;
		cameras.DefaultCamera = Make ("DefaultCamera", pool, active: false);
		cameras.DefaultCamera.AddComponent<Camera> ();
		// The prefab camera has ID 0, lies outside the pool and is not in Cameras.
		cameras.prefabCamera = VideoCamera ("CameraPrefab", null, 0, cameras.DLNV).gameObject;
		// Range(1, 3) yields IDs 1, 2 and 3, named VideoCamera1 to VideoCamera3.
		cameras.Cameras = Enumerable.Range (1, 3).Select (i => VideoCamera ("VideoCamera" + i, pool, i, cameras.DLNV)).ToList ();
		// Three empty placement slots; Show skips the null ones.
		cameras.ActiveCameras = new GameVideoCamera[3];
	}

	/// <summary>
	/// Each camera starts inactive with a kinematic rigidbody, a half-unit box, an inactive View
	/// camera and a Lamp child.
	/// </summary>
	static GameVideoCamera VideoCamera (string name, Transform parent, int id, Light light)
	{
		var camera = Add<GameVideoCamera> (name, parent, false);
		camera.tag = "VideoCamera";
		camera.IDCamera = id;
		camera.DLNV = light;
		camera.gameObject.AddComponent<Rigidbody> ().isKinematic = true;
		camera.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.5f, 0.5f);
		camera.videoCamera = Make ("View", camera.transform, active: false).AddComponent<Camera> ();
		camera.Lamp = Make ("Lamp", camera.transform);
		return camera;
	}
}
