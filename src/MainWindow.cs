/*
 * bSoundMusic swaps a button's sprite between on and off; MainWindow toggles game sound, saves it,
 * quits the application and opens store pages. Init must run before any press, because it makes
 * bSoundMusic cache its Image.
 */
using UnityEngine;
using UnityEngine.UI;


	public class bSoundMusic : MonoBehaviour
	{
		public Sprite Off;
		public Sprite On;
		Image ImageOfButton;

		public void Init ()
		{
			// SetImage uses this cached Image, so it needs Init to have run first.
			ImageOfButton = GetComponent<Image> ();
		}

		public void SetImage (bool onoff)
		{
			ImageOfButton.sprite = onoff ? On : Off;
		}
	}


	public class MainWindow : MonoBehaviour
	{
	bool MusicOn = true;
	bool SoundOn = true;

	public bSoundMusic bSound;

	public void Init ()
	{
		InitMusicSound ();
	}

	void InitMusicSound ()
	{
		bSound.Init ();
		// SoundOn starts true, so a saved volume of zero triggers one toggle that turns sound off
		// and shows the Off sprite.
		if (StaticData.Sound == 0f)
		{
			Press_bSound ();
		}
	}

	public void Press_bSound ()
	{
		SoundOn = !SoundOn;
		bSound.SetImage (SoundOn);
		// Turning sound back on uses SaveController's default volume, not the last volume in use.
		float value = SoundOn ? SaveController.GetDefaultSound : 0f;
		StaticData.Sound = value;
		AudioListener.volume = value;
		SaveController.SetSound = StaticData.Sound;
	}

	public void Press_bClose ()
	{
		Application.Quit ();
	}

	public void PressRateUs ()
	{
		Application.OpenURL ("market://details?id=com.examplestudio.fivenightsisland");
	}

	public void PressMoreGames ()
	{
		Application.OpenURL ("market://search?q=pub:Example+Studio+Apps");
	}

	public void OpenWindow ()
	{
		gameObject.SetActive (true);
	}

	public void CloseWindow ()
	{
		gameObject.SetActive (false);
	}
}
