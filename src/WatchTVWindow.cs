/*
 * Watch-TV window that forwards next, previous and close presses to Action fields, skipping any
 * that nothing subscribes, and shows the current camera's label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WatchTVWindow : BaseWindow
{
	public Action PressNextCameraEvent;
	public Action PressPrevCameraEvent;
	public Action PressCloseWindowEvent;

	public Text CameraNameText;

	public void PressNextCamera ()
	{
		if (PressNextCameraEvent != null)
		{
			PressNextCameraEvent ();
		}
	}

	public void PressPrevCamera ()
	{
		if (PressPrevCameraEvent != null)
		{
			PressPrevCameraEvent ();
		}
	}

	public void PressCloseWindow ()
	{
		if (PressCloseWindowEvent != null)
		{
			PressCloseWindowEvent ();
		}
	}

	public void RefreshCameraName (int IDCamera)
	{
		// Shows the index counted from one, so camera 0 appears as "Camera 1".
		CameraNameText.text = string.Format ("Camera {0}", IDCamera + 1);
	}
}
