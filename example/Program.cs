/*
 * Drives the game from text commands on standard input, one a line, until input ends or
 * Engine.quit turns true. Start fills the engine's scene table with Scenes.Menu and Scenes.Game
 * and loads scene 0; Run then dispatches each line. Only Wait calls Engine.Frame, in fixed
 * 0.02-second steps, so time moves only on a wait command. click and menu call handlers on live
 * objects directly, axis sets an input axis that the first-person controller reads, and Show
 * builds a text snapshot of the current scene.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The engine's part: registers the two scenes, loads the menu and runs frames from commands read one a line:
/// wait S, click BUTTON, menu OBJECT ITEM, axis NAME VALUE, show.
/// </summary>
public static class Program
{
	public const float FrameTime = 0.02f;

	public static void Main ()
	{
		Start ();
		string line;
		// The assignment inside the condition reads a line only while the game hasn't quit; a null
		// line means standard input ended.
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Run (line);
	}

	public static void Start ()
	{
		Engine.scenes [0] = Scenes.Menu;
		Engine.scenes [1] = Scenes.Game;
		Engine.quit = false;
		Engine.LoadScene (0);
	}

	public static void Run (string line)
	{
		// Removing empty entries lets runs of spaces separate words, and a blank line gives no
		// words and does nothing.
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words [0])
		{
		case "wait":
			Wait (float.Parse (words [1], CultureInfo.InvariantCulture));
			break;
		case "click":
			// Button names repeat across windows, such as bResume under both PauseWindow and
			// PriceWindow, so the first match that Engine.Live yields is the one clicked.
			var button = Engine.Live<Button> ().FirstOrDefault (b => b.name == words [1]);
			if (button == null)
				Console.WriteLine ("No visible button " + words [1]);
			else
				button.onClick.Invoke ();
			break;
		case "menu":
			var item = string.Join (" ", words.Skip (2));
			// Searches the object and all its children, inactive ones too, for a public or private
			// instance method whose ContextMenu item equals the rest of the line joined by spaces,
			// so items with spaces work.
			var target = Engine.Find (words [1])?.GetComponentsInChildren<MonoBehaviour> (true)
				.SelectMany (c => c.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where (m => m.GetCustomAttribute<ContextMenu> ()?.menuItem == item).Select (m => (c, m))).FirstOrDefault ();
			// FirstOrDefault on value tuples yields (null, null) rather than null, so the check is
			// on m; the null-conditional covers a name that Find did not resolve.
			if (target?.m == null)
				Console.WriteLine ("No menu " + item + " on " + words [1]);
			else if (target.Value.m.Invoke (target.Value.c, null) is object result)
				Console.WriteLine (result);
			break;
		case "axis":
			// Every word between the command and the last one forms the axis name: "axis Mouse X
			// 1.5" sets "Mouse X" to 1.5.
			CrossPlatformInputManager.SetAxis (string.Join (" ", words.Skip (1).Take (words.Length - 2)), float.Parse (words [^1], CultureInfo.InvariantCulture));
			break;
		case "show":
			Console.Write (Show ());
			break;
		default:
			Console.WriteLine ("Commands: wait S, click BUTTON, menu OBJECT ITEM, axis NAME VALUE, show");
			break;
		}
	}

	public static void Wait (float seconds)
	{
		// The half-frame margin absorbs rounding in the float sum. For example, wait 0.1 runs 5
		// frames even if t lands just under 0.1, wait 0.01 runs none and 0.015 runs one; a quit
		// stops the loop early.
		for (float t = 0; t < seconds - FrameTime / 2 && !Engine.quit; t += FrameTime)
			Engine.Frame (FrameTime);
	}

	static T Get<T> (string name) => Engine.Find (name).GetComponent<T> ();

	public static string Show ()
	{
		var s = $"scene {Engine.scene}\n";
		var windows = new [] { "MainWindow", "LoadingWindow", "GameGUIWindows", "WatchTVWindow", "PauseWindow", "PriceWindow", "WinWindow", "LoseWindow" };
		s += "windows: " + string.Join (" ", windows.Where (w => Engine.Find (w)?.activeInHierarchy == true)) + "\n";
		// The menu scene has none of the game objects read below, so it returns after the sound
		// state.
		if (Engine.scene == 0)
			return s + $"volume {AudioListener.volume}, sound sprite {Get<Image> ("bSound").sprite}\n";
		var hud = Get<GameGUIWindows> ("GameGUIWindows");
		var player = Get<Player> ("Player");
		var enemy = Get<Enemy> ("Enemy");
		var cameras = Get<GameVideoCameraController> ("GameVideoCameraController");
		s += $"title: {Get<Text> ("NightCountText").text}\n";
		s += $"bars: HP {hud.HP.main_fill.fillAmount:F2}, food {hud.Satiety.fillAmount:F2}, light {hud.Energy.fillAmount:F2}, timer {hud.TimerBar.fillAmount:F3}\n";
		s += $"ammo: {player.AmmoTextCount.text}\n";
		// Only direct children of the HUD are listed, which keeps the other windows' buttons out.
		s += "buttons: " + string.Join (" ", Engine.Live<Button> ().Where (b => b.transform.parent == hud.transform).Select (b => b.name)) + "\n";
		s += $"player: hp {player.hp:F0}, food {player.food:F1}, light {player.lightenergy:F1}, light intensity {player.flashlight.spotlight.intensity:F2}\n";
		// A missing Enemy component is reported as dead rather than read.
		s += enemy == null ? "enemy: dead\n" : $"enemy: {enemy.stateEnemy}, health {enemy.HealthEnemy}, at {enemy.transform.position}, {Vector3.Distance (enemy.transform.position, player.transform.position):F1} from the player\n";
		s += $"cameras: free {cameras.Cameras.Count} ({cameras.CameraCount.text}), placed " + string.Join (" ", cameras.ActiveCameras.Where (c => c != null).Select (c => c.IDCamera)) + "\n";
		s += $"tv: {Get<Text> ("CameraNameText").text}\n";
		return s + $"time scale {Time.timeScale}, volume {AudioListener.volume}\n";
	}
}
