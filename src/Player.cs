/*
 * First-person player state: food and light energy drain over time, starvation costs health, and
 * 10-damage hits, pistol ammo and death physics are handled here. FixedUpdate ray-casts from the
 * screen centre and raises start and end events when the tag in view changes. LateUpdate drains
 * stats while not paused or dead and points the home arrow. Init must run first, since it resets
 * the stats and caches the transform.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Rigidbody))]
public class Player : MonoBehaviour
{
	public UnityStandardAssets.Characters.FirstPerson.FirstPersonController fps;
	Tags NowSeeTag = Tags.None;
	Transform myTransform;
	public FlashLight flashlight;
	public Camera PlayerCamera;
	public Pistol pistol;
	bool IsPause = false;
	bool IDie = false;

	public float food;
	public float hp;
	public float lightenergy;
	float deltaHungry;
	float deltaLight;
	int AmmoCount = 0;

	public Transform ArrowHome;
	public Transform Home;

	public  Action<Tags> StartSeeEvent;
	public  Action<Tags> EndSeeEvent;
	public  Action<float, bool> DamageEvent;
	public	Action IDieEvent;

	public  Action<float> SatietyChangeEvent;
	public  Action<float> LightEnergyChangeEvent;
	public  Action PlayerFireFromPistolEvent;

	public Text AmmoTextCount;

	public Image damageImage;

	public void Init ()
	{
		pistol.Init ();
		IDie = false;
		// Drain rates per second: food loses about 0.556, so 75 points go in 135 s and a full 100
		// in about 180 s; light loses about 0.333, so 100 lasts 300 s.
		deltaHungry = 75f / 135f;
		deltaLight = 15f / 45f;
		food = 100;
		hp = 100;
		lightenergy = 100;
		myTransform = transform;
		NowSeeTag = Tags.None;
		AmmoCount = 0;
		AmmoTextCount.text = AmmoCount.ToString ();
	}

	public void ChangePause (bool value)
	{
		IsPause = value;
	}

	public void AddSatiety (float value)
	{
		food = Mathf.Clamp (food + value, 0, 100);
	}

	public void AddAmmo (int value)
	{
		AmmoCount += value;
		AmmoTextCount.text = AmmoCount.ToString ();
	}

	public void AddHealth (float value)
	{
		hp = Mathf.Clamp (hp + value, 0, 100);
	}

	public float GetHPFillAmount ()
	{
		return hp / 100f;
	}

	public void AddEnergy (float value)
	{
		lightenergy = Mathf.Clamp (lightenergy + value, 0, 100);
	}

	void FixedUpdate ()
	{
		RaycastHit hit;
		// Ray from the viewport centre reaching 9 units; when nothing is hit, hit.transform stays
		// null.
		Physics.Raycast (PlayerCamera.ViewportPointToRay (new Vector2 (0.5f, 0.5f)), out hit, 9);
		if (hit.transform != null)
		{
			if (NowSeeTag != Tags.None)
			{
				// Still looking at the same tag raises no events, so they fire only on change.
				if (hit.transform.CompareTag (NowSeeTag.ToString ()))
				{
					return;
				}
				if (EndSeeEvent != null)
				{
					EndSeeEvent (NowSeeTag);
				}
			}
			try
			{
				// A tag that names no Tags member throws; it is caught and leaves None, after
				// EndSeeEvent has already fired for the old tag.
				NowSeeTag = (Tags)Enum.Parse (typeof(Tags), hit.transform.tag);
				if (StartSeeEvent != null)
				{
					StartSeeEvent (NowSeeTag);
				}
			}
			catch (System.Exception)
			{
				NowSeeTag = Tags.None;
			}
		} else
		{
			if (NowSeeTag != Tags.None)
			{
				if (EndSeeEvent != null)
				{
					EndSeeEvent (NowSeeTag);
				}
				NowSeeTag = Tags.None;
			}
		}
	}

	void LateUpdate ()
	{
		if (!IsPause && !IDie)
		{
			float dt = deltaHungry * Time.deltaTime;
			if (food > 0)
			{
				food -= dt;
				if (SatietyChangeEvent != null)
				{
					SatietyChangeEvent (food / 100);
				}
			} else
			{
				food = 0;
				// While food sits at zero, HP drops by 1 every second through this countdown. It
				// starts at 0, so the first point goes on the first starving frame, and full
				// health lasts about 100 s.
				TimeRemoveHP -= Time.deltaTime;
				if (TimeRemoveHP <= 0)
				{
					TimeRemoveHP = 1;
					hp--;
					if (hp <= 0)
					{
						hp = 0;
						IDie = true;
						Death ();
						if (IDieEvent != null)
						{
							IDieEvent ();
						}
					}
					if (DamageEvent != null)
					{
						// DamageEvent gets health as a fraction, with false for starvation and
						// true for hits in Damage.
						DamageEvent (hp / 100, false);
					}
				}
			}

			lightenergy -= deltaLight * Time.deltaTime;
			// The flashlight gets a 0..1 fraction, while LightEnergyChangeEvent below gets the raw
			// 0..100 value.
			flashlight.RefreshIntensity (lightenergy / 100);

			if (lightenergy <= 0)
			{
				lightenergy = 0;
			}
			if (LightEnergyChangeEvent != null)
			{
				LightEnergyChangeEvent (lightenergy);
			}
		}

		// Within 5 units the arrow is fixed at 90 degrees.
		if (Vector3.Distance (transform.position, Home.position) < 5)
		{
			ArrowHome.eulerAngles = ArrowHome.eulerAngles.SetZ (90);
		} else
		{ 
			// Reduces to 90 plus the player's yaw minus the bearing to home, so facing home also
			// gives 90.
			ArrowHome.eulerAngles = ArrowHome.eulerAngles.SetZ (360 - Quaternion.LookRotation (Home.position - transform.position).eulerAngles.y - 270 + transform.eulerAngles.y);
		}
	}

	float TimeRemoveHP = 0;

	public void Damage ()
	{
		// Each hit costs 10 HP; with no death handler subscribed the damage event is raised
		// instead. A dead player takes no more hits.
		if (IDie)
			return;
		hp -= 10;
		if (hp <= 0 && IDieEvent != null)
		{
			hp = 0;
			IDie = true;
			Death ();
			IDieEvent ();
		} else
		{
			if (DamageEvent != null)
			{
				DamageEvent (hp / 100, true);
			}
		}
	}

	public void Attack ()
	{
		// Empty ammo clicks whatever the readiness; while the pistol is not ready, Attack spends
		// nothing.
		if (AmmoCount == 0)
		{
			pistol.NoAmmo ();
			return;
		}
		if (pistol.IsReady)
		{
			AmmoCount -= 1;
			AmmoTextCount.text = AmmoCount.ToString ();
			pistol.Fire ();
			if (PlayerFireFromPistolEvent != null)
			{
				PlayerFireFromPistolEvent ();
			}
		}
	}

	/// <summary>
	/// Detaches the pistol and lets it fall, disables the FPS controller and makes the parent body
	/// physical. The pistol must have a Rigidbody.
	/// </summary>
	public void Death ()
	{
		pistol.anim.enabled = false;
		pistol.transform.SetParent (null);
		pistol.GetComponent<Rigidbody> ().isKinematic = false;
		GetComponentInParent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController> ().enabled = false;
		GetComponentInParent<Rigidbody> ().isKinematic = false;
	}

	public void StartFlashLightScenario (FlashLightScenarioState scenario)
	{
		// No new scenario while the noise scenario runs.
		if (flashlight.stateFlashLight == FlashLightScenarioState.AnimNoise)
			return;
		flashlight.StartFlashLightScenario (scenario);
	}

	public void StartShockLook (Vector3 positionMonster)
	{
		// Freezes input, turns yaw toward the monster over 0.6 s, then zeroes the look axes before
		// unfreezing.
		fps.FreezeFPS = true;
		var vectorMe = positionMonster - fps.transform.position;
		var rotateMe = Quaternion.LookRotation (vectorMe);
		fps.transform.DORotate (new Vector3 (0, rotateMe.eulerAngles.y, 0), 0.6f).SetEase (Ease.InCirc).OnComplete (() =>
		{
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis ("Mouse X", 0);
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis ("Mouse Y", 0);
			fps.FreezeFPSEnd ();
			fps.FreezeFPS = false;
		});
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (damageImage.DOFade (0.5f, 0.3f));
		// The red flash fades in for 0.3 s, waits 0.3 s and fades out for 0.3 s, running alongside
		// the turn.
		mySequence.Append (damageImage.DOFade (0, 0.3f).SetDelay(0.3f));
	}
}
