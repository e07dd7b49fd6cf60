using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh and fails if the log shows an exception.</summary>
public abstract class Play : IDisposable
{
	protected readonly StringWriter log = new StringWriter ();

	protected Play ()
	{
		Console.SetOut (log);
		Time.timeScale = 1;
		Engine.quit = false;
		DOTween.running.Clear ();
		foreach (var axis in new [] { "Mouse X", "Mouse Y", "Horizontal", "Vertical" })
			CrossPlatformInputManager.SetAxis (axis, 0);
	}

	public void Dispose () => Assert.DoesNotContain ("Exception", log.ToString ());

	protected static void Wait (float seconds) => Program.Wait (seconds);

	protected static void Run (string command) => Program.Run (command);

	protected static T Get<T> (string name) => Engine.Find (name).GetComponent<T> ();

	protected static bool Open (string name) => Engine.Find (name).activeInHierarchy;

	/// <summary>A new launch: the menu scene with settings read again.</summary>
	protected static void Launch ()
	{
		StaticData.loaded = false;
		Program.Start ();
		Wait (0.02f);
	}

	protected static void Game ()
	{
		Program.Start ();
		Engine.LoadScene (1);
		Wait (0.1f);
	}

	/// <summary>Turns the player by the mouse, as the controller reads it.</summary>
	protected static void Turn (float degrees)
	{
		Run ("axis Mouse X " + (degrees / 2).ToString (System.Globalization.CultureInfo.InvariantCulture));
		Wait (0.02f);
		Run ("axis Mouse X 0");
		Wait (0.06f);
	}

	/// <summary>A scene of the test's own objects, made as the editor would make them.</summary>
	protected static void Scene (Action build)
	{
		Engine.scenes [9] = build;
		Engine.LoadScene (9);
	}

	protected static int Count (string text, string part) => text.Split (part).Length - 1;
}
