/*
 * Every LateUpdate, while the camera is enabled, copies its rotation onto this object.
 */
using UnityEngine;

public class RotateLight : MonoBehaviour
{
	public Camera MainCamera;

	void Start ()
	{

	}

	void LateUpdate ()
	{
		if (MainCamera.enabled)
			transform.rotation = MainCamera.transform.rotation; 
	}
}
