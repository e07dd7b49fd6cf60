// Stand-in for Unity's Standard Assets first-person controller and cross-platform input. Not Unity's code:
// a plain controller that turns by "Mouse X"/"Mouse Y" and walks by "Horizontal"/"Vertical".
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static void SetAxis (string name, float value) => axes [name] = value;

		public static float GetAxis (string name) => axes.TryGetValue (name, out var v) ? v : 0f;
	}
}

namespace UnityStandardAssets.Characters.FirstPerson
{
	using CrossPlatformInput;

	public class FirstPersonController : MonoBehaviour
	{
		public bool FreezeFPS;
		public float walkSpeed = 5f;
		public float lookSpeed = 2f;
		Quaternion characterTarget, cameraTarget;
		Transform view;

		void Start ()
		{
			view = GetComponentsInChildren<Camera> (true) [0].transform;
			FreezeFPSEnd ();
		}

		/// <summary>Takes the current rotation as the look target.</summary>
		public void FreezeFPSEnd ()
		{
			characterTarget = transform.localRotation;
			cameraTarget = view.localRotation;
		}

		void Update ()
		{
			if (FreezeFPS)
				return;
			characterTarget *= Quaternion.Euler (0, CrossPlatformInputManager.GetAxis ("Mouse X") * lookSpeed, 0);
			cameraTarget *= Quaternion.Euler (-CrossPlatformInputManager.GetAxis ("Mouse Y") * lookSpeed, 0, 0);
			transform.localRotation = characterTarget;
			view.localRotation = cameraTarget;
			var move = transform.rotation * new Vector3 (CrossPlatformInputManager.GetAxis ("Horizontal"), 0, CrossPlatformInputManager.GetAxis ("Vertical"));
			transform.position += move * walkSpeed * Time.deltaTime;
		}
	}
}
