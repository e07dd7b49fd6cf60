/*
 * Manages a pool of unplaced cameras in Cameras and slots of placed ones in ActiveCameras, where a
 * camera with IDCamera n sits in slot n - 1. Placing takes the first pooled camera, removing puts
 * it back, and a destroyed camera is replaced by a hidden prefab copy with the same ID added to
 * the pool. Viewing disables MainCamera and shows the camera in the current slot, or DefaultCamera
 * when that slot is empty; StopShowCameras runs before the index changes so the old view is
 * switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameVideoCameraController : MonoBehaviour
{
    public Camera MainCamera;
    public GameObject DefaultCamera;
    public List<GameVideoCamera> Cameras;
    public GameVideoCamera[] ActiveCameras;
    private int IDCamera = 0;
    public System.Action<int> RefreshCameraNameText;
    public bool PlayerWatchTV;
    public Text CameraCount;
    public Light DLNV;

    public GameObject prefabCamera;

    public void Init()
    {
        PlayerWatchTV = false;
        // The last viewed slot index comes from SaveController, which StartShowCameras keeps
        // updated.
        IDCamera = SaveController.IDLastShowedCamera;
        foreach (var item in ActiveCameras)
        {
            if (item != null)
            {
                item.CameraDestroyEvent += CameraWasDestroy;
                // Cameras already placed in the scene leave the pool so they cannot be placed
                // twice.
                Cameras.Remove(item);
            }
        }
    }

    public void SetCameraToPosition(Vector3 position, Quaternion rotation)
    {
        // With the pool empty the call does nothing.
        if (Cameras.Count == 0)
            return;
        var nextCamera = Cameras[0];
        Cameras.RemoveAt(0);
        ActiveCameras[nextCamera.IDCamera - 1] = nextCamera;
        nextCamera.transform.position = position;
        nextCamera.transform.rotation = rotation;
        // The sweep spans 25 degrees either side of the placement yaw; facing 90 gives 65 to 115.
        nextCamera.minAngle = rotation.eulerAngles.y - 25;
        nextCamera.maxAngle = rotation.eulerAngles.y + 25;
        nextCamera.gameObject.SetActive(true);
        nextCamera.CameraDestroyEvent += CameraWasDestroy;
        nextCamera.Init();
        // The counter shows how many cameras remain in the pool.
        CameraCount.text = Cameras.Count.ToString();
    }

    public void RemoveCamera(GameVideoCamera camera)
    {
        camera.gameObject.SetActive(false);
        camera.CameraDestroyEvent -= CameraWasDestroy;
        ActiveCameras[camera.IDCamera - 1] = null;
        Cameras.Add(camera);
        CameraCount.text = Cameras.Count.ToString();
    }

    public void CameraWasDestroy(GameVideoCamera camera)
    {
        // The copy keeps the destroyed camera's ID and shares the DLNV light, is moved beside
        // DefaultCamera and hidden, then joins the pool.
        var newCamera = Instantiate(prefabCamera, camera.transform.parent).GetComponent<GameVideoCamera>();
        newCamera.IDCamera = camera.IDCamera;
        newCamera.DLNV = this.DLNV;
        Cameras.Add(newCamera);
        newCamera.transform.SetParent(DefaultCamera.transform.parent);
        newCamera.gameObject.SetActive(false);
        CameraCount.text = Cameras.Count.ToString();
        ActiveCameras[camera.IDCamera - 1] = null;
        // If the player is watching, the view is refreshed; when the destroyed camera was the one
        // shown, its now empty slot brings up DefaultCamera.
        if (PlayerWatchTV) StartShowCameras();
        Debug.Log("Camera Destroyed" + PlayerWatchTV);
    }

    public void ShowNextCamera()
    {
        StopShowCameras();
        // Wraps forward, so with 4 slots index 3 goes to 0.
        IDCamera = (IDCamera + 1) % (ActiveCameras.Length);
        RefreshCameraNameText(IDCamera);
        StartShowCameras();
    }

    public void ShowPrevCamera()
    {
        StopShowCameras();
        // Index 0 wraps to the last slot; otherwise the modulo leaves IDCamera - 1 unchanged.
        IDCamera = IDCamera == 0 ? ActiveCameras.Length - 1 : ((IDCamera - 1) % (ActiveCameras.Length));
        RefreshCameraNameText(IDCamera);
        StartShowCameras();
    }

    public void StartShowCameras()
    {
        Debug.Log("Start Camera: " + IDCamera);
        SaveController.IDLastShowedCamera = IDCamera;
        // With MainCamera off, the chosen camera or DefaultCamera becomes the view.
        MainCamera.enabled = false;
        if (ActiveCameras[IDCamera] != null)
        {
            ActiveCameras[IDCamera].ActiveCamera = true;
        }
        else
        {
            DefaultCamera.SetActive(true);
        }
    }

    public void StopShowCameras()
    {
        Debug.Log("Stop Camera: " + IDCamera);
        MainCamera.enabled = true;
        if (ActiveCameras[IDCamera] != null)
        {
            ActiveCameras[IDCamera].ActiveCamera = false;
        }
        else
        {
            DefaultCamera.SetActive(false);
        }
    }
}
