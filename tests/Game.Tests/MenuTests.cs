/*
 * Checks the menu scene through Launch, which reloads settings each time so that saved values
 * behave as they would at a new start of the program. SaveController.DeleteAll gives a
 * first-launch state. Ads, link openings and results are checked through the captured log text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void FirstLaunchShowsRewardedAdLaterLaunchesVideoThenInterstitial ()
	{
		SaveController.DeleteAll ();
		Launch ();
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Wait (2.9f);
		Assert.DoesNotContain ("Ad shown", log.ToString ());
		Wait (0.2f);
		Assert.Contains ("Ad shown: Rewarded", log.ToString ());
		// Clearing the log lets the second launch be checked on its own output.
		log.GetStringBuilder ().Clear ();
		Launch ();
		Wait (3.1f);
		Assert.Equal ("Ad shown: Video", log.ToString ().Trim ());
		Wait (3f);
		Assert.Contains ("Ad shown: Interstitial", log.ToString ());
		Assert.DoesNotContain ("Rewarded", log.ToString ());
	}

	[Fact]
	public void SoundToggleIsSavedAndAppliedAtTheNextLaunch ()
	{
		SaveController.DeleteAll ();
		Launch ();
		Assert.Equal ("SoundOn", Get<Image> ("bSound").sprite.name);
		Run ("click bSound");
		Assert.Equal ("SoundOff", Get<Image> ("bSound").sprite.name);
		Assert.Equal (0f, AudioListener.volume);
		// Volume is reset by hand so the next launch must read the saved 0 back.
		AudioListener.volume = 1;
		Launch ();
		Assert.Equal ("SoundOff", Get<Image> ("bSound").sprite.name);
		Assert.Equal (0f, AudioListener.volume);
		Run ("click bSound");
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal (1f, SaveController.GetSound);
	}

	[Fact]
	public void PlayShowsLoadingWindowThenLoadsTheGame ()
	{
		Launch ();
		Run ("click bPlay");
		Assert.True (Open ("LoadingWindow"));
		Assert.False (Open ("MainWindow"));
		Wait (0.02f);
		Assert.Equal (1, Engine.scene);
		Assert.NotNull (Engine.Find ("Player"));
	}

	[Fact]
	public void QuitEndsTheProgramAndLinksOpen ()
	{
		Launch ();
		Run ("click bRateUs");
		Run ("click bMoreGames");
		Assert.Equal (2, Count (log.ToString (), "OpenURL: market://"));
		Run ("click bClose");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void ClearSavesForgetsEverything ()
	{
		Launch ();
		SaveController.IDLastShowedCamera = 2;
		Run ("menu MainController ClearSaves");
		Assert.Equal (0, SaveController.IDLastShowedCamera);
		Assert.True (SaveController.IsFirstPlay);
		// The first read after clearing is true and the second is false, so reading IsFirstPlay
		// clears the flag.
		Assert.False (SaveController.IsFirstPlay);
	}
}
