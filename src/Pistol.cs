/*
 * Plays the shot sound and Fire animation and clears IsReady, which stays false until
 * EndAnimationEvent hides the particle. NoAmmo plays a click sound only.
 */
using UnityEngine;

	public class Pistol : MonoBehaviour
	{
		public Animator anim;
		public GameObject particle;
		public bool IsReady;

		public AudioSource pistolSource;
		public AudioClip noAmmoClip;
		public AudioClip FireClip;

		public void Init ()
		{
			IsReady = true;
		}

		public void Fire ()
		{
			pistolSource.clip = FireClip;
			pistolSource.Play ();
			IsReady = false;
			anim.Play ("Fire");
		}

		void EndAnimationEvent ()
		{
			particle.SetActive (false);
			IsReady = true;
		}

		public void NoAmmo ()
		{
			pistolSource.clip = noAmmoClip;
			pistolSource.Play ();
		}
	}
