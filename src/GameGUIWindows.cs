/*
 * In-game HUD window that shows health, satiety, energy and timer bars and relays button presses
 * outward through public Action fields. Refresh methods take fractions from 0 to 1 and fire
 * "Pulsar" animator triggers when a value is low or health drops. Each action button raises its
 * own Action, which is skipped when nothing is subscribed; GetNeedButton maps a Tags value to the
 * matching button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameGUIWindows : BaseWindow
{
	public CanvasGroup NavUI;
	public NiceFillBar HP;
	public Image Satiety;
	public Image Energy;
	public Image TimerBar;
	public Animator HPpulsar;
	public Animator SatietyPulsar;
	public Animator EnergyPulsar;
	public Animator TextFoodPulsar;
	public Animator TextEnergyPulsar;


	public Action<bool> PressPauseEvent;
	public Action PressWantAddTimeEvent;

	public Button bWatchTV;
	public Button bRemoveCamera;
	public Button bEat;
	public Button bGetAmmo;
	public Button bGetAid;
	public Button bGetEnergy;

	public override void ShowWindow ()
	{
		base.ShowWindow ();
		// The navigation overlay is shown and made to block raycasts together with the window, and
		// hidden and made click-through in CloseWindow.
		NavUI.blocksRaycasts = true;
		NavUI.alpha = 1f;
	}

	public override void CloseWindow ()
	{
		base.CloseWindow ();
		NavUI.blocksRaycasts = false;
		NavUI.alpha = 0f;
	}

	public void PressPause ()
	{
		// The ad call comes before the pause event, and the event always passes true.
		AdsWrapper.ShowAdsMaybe (0.4f, AdsWrapper.AdType.Video);
		if (PressPauseEvent != null)
		{
			PressPauseEvent (true);
		}
	}

	public void RefreshTimer (float value)
	{
		TimerBar.fillAmount = value;
	}

	public void RefreshHP (float value)
	{
		// Pulses when health is under 30% or falling: 0.5 after 0.6 pulses, 0.7 after 0.6 does
		// not. HP.Value holds the clamped value from the previous call.
		if (value < 0.3f || value < HP.Value)
		{
			HPpulsar.SetTrigger ("Pulsar");
		}
		HP.Value = value;
	}

	public void RefreshSatiety (float value)
	{
		// Every call made while satiety is below 0.3 sets both triggers again.
		if (value < 0.3f)
		{
			TextFoodPulsar.SetTrigger ("Pulsar");
			SatietyPulsar.SetTrigger ("Pulsar");
		}
		Satiety.fillAmount = value;
	}

	public void RefreshEnergy (float value)
	{
		if (value < 0.3f)
		{
			TextEnergyPulsar.SetTrigger ("Pulsar");
			EnergyPulsar.SetTrigger ("Pulsar");
		}
		Energy.fillAmount = value;
	}

	public void PressWantAddTime ()
	{
		if (PressWantAddTimeEvent != null)
		{
			PressWantAddTimeEvent ();
		}
	}

	public Action PressbWatchTVEvent;
	public Action<Tags> PressbRemoveCameraEvent;
	public Action<Tags> PressbEatFoodEvent;
	public Action<Tags> PressbGetAmmoEvent;
	public Action<Tags> PressbGetAidEvent;
	public Action<Tags> PressbGetEnergyEvent;

	/// <summary>
	/// Returns null for tags with no button, such as Tags.None, so callers must check the result.
	/// </summary>
	public Button GetNeedButton (Tags tag)
	{
		Button b = null;
		switch (tag)
		{
		case Tags.TV:
			b = bWatchTV;
			break;
		case Tags.VideoCamera:
			b = bRemoveCamera;
			break;
		case Tags.Food:
			b = bEat;
			break;
		case Tags.Ammo:
			b = bGetAmmo;
			break;
		case Tags.Aid:
			b = bGetAid;
			break;
		case Tags.Energy:
			b = bGetEnergy;
			break;
		default:
			break;
		}
		return b;
	}

	public void PressButtonWatchTV ()
	{
		// Only the TV action takes no argument; the other buttons each pass their fixed tag.
		if (PressbWatchTVEvent != null)
			PressbWatchTVEvent ();
	}

	public void PressButtonRemoveCamera ()
	{
		if (PressbRemoveCameraEvent != null)
			PressbRemoveCameraEvent (Tags.VideoCamera);
	}

	public void PressButtonEatFood ()
	{
		Debug.Log ("press PressButtonEatFood");
		if (PressbEatFoodEvent != null)
			PressbEatFoodEvent (Tags.Food);
	}

	public void PressButtonAmmo ()
	{
		if (PressbGetAmmoEvent != null)
			PressbGetAmmoEvent (Tags.Ammo);
	}

	public void PressButtonAid ()
	{
		if (PressbGetAidEvent != null)
			PressbGetAidEvent (Tags.Aid);
	}

	public void PressButtonEnergy ()
	{
		if (PressbGetEnergyEvent != null)
			PressbGetEnergyEvent (Tags.Energy);
	}
}
