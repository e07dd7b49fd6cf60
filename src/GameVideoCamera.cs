/*
 * Runs one placed security camera: in physics steps it sweeps its yaw between minAngle and
 * maxAngle with a blinking lamp, or faces WhereSee when that is set. Repeated Damage calls play
 * DOTween sequences on the DLNV light that grow worse each time; the third ends by raising
 * CameraDestroyEvent and destroying the object. CameraThrow hands the body to physics by making
 * its Rigidbody non-kinematic.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GameVideoCamera : MonoBehaviour
{
    public Light DLNV;
    public Camera videoCamera;
    public int IDCamera;
    Transform myTransform;
    public GameObject Lamp;
    public float minAngle;
    public float maxAngle;
    int countDamage = 3;
    public System.Action<GameVideoCamera> CameraDestroyEvent;
    public Transform WhereSee;
    public bool IsRotate;
    public Sequence seq;

    private void Awake()
    {
        WhereSee = null;
        myTransform = transform;
        IsRotate = true;
    }

    public void Init()
    {
        IsRotate = true; 
        // Restores all three damage stages.
        countDamage = 3;
    }

    private void FixedUpdate()
    {
        if (IsRotate)
        {
            // PingPong(Time.time * 5, range) + minAngle swings the yaw back and forth at 5 degrees
            // per second; with 20 and 70 it runs 20 to 70 and back.
            myTransform.eulerAngles = myTransform.eulerAngles.SetY(Mathf.PingPong(Time.time * 5f, maxAngle - minAngle) + minAngle);
            // The int cast of PingPong(t * 5, 2) stays 0 for 0.4 s and then 1 for 0.4 s, so the
            // lamp blinks at that rate.
            Lamp.SetActive(Convert.ToBoolean((int)Mathf.PingPong(Time.time * 5f, 2)));
        }
        // Applied after the sweep, so a set WhereSee overrides it.
        if (WhereSee != null)
        {
            myTransform.rotation = Quaternion.LookRotation(WhereSee.position - transform.position);
        }
    }
    
    public void CameraDestroy()
    {
        if (CameraDestroyEvent != null) CameraDestroyEvent(this);
    }

    public bool ActiveCamera
    {
        get
        {
            return videoCamera.gameObject.activeInHierarchy;
        }
        set
        {
            StopCoroutine("Damaging");
            // Each switch resets the light to its default green before the camera and light are
            // toggled together.
            DefaultLight();
            videoCamera.gameObject.SetActive(value);
            DLNV.gameObject.SetActive(value);
        }
    }

    public void Damage()
    {
        DefaultLight();
        Damaging();
    }

    public void DefaultLight()
    {
        DLNV.color = new Color32(0, 255, 12, 255);
        DLNV.intensity = 5.02f;
    }
    public void Damaging()
    {
        if(seq != null)
        {
            // Kill(true) completes the previous sequence before killing it, so its end values
            // apply first.
            seq.Kill(true);
        }
        seq = DOTween.Sequence();
        Debug.Log("start");
        DLNV.color = Color.red;
        Color32 GreenColor = new Color32(0, 255, 12, 255);
        // With 3 stages left the light flashes red then returns to green; with 2 it stays red and
        // dims to 0.81; with 1 or fewer it fades to 0 over 2 s, then raises the event and destroys
        // the camera.
        if (countDamage > 2)
        {
            seq.Append(DLNV.DOColor(GreenColor, 0.5f));
        }
        else if (countDamage > 1)
        {
            seq.Append(DLNV.DOColor(Color.red, 0.5f));
            seq.Join(DLNV.DOIntensity(0.81f, 0.5f));
        }
        else
        {
            DLNV.intensity = 0.81f;
            seq.Append(DLNV.DOIntensity(0f, 2f).OnComplete(() =>
            {
                CameraDestroy();
                Destroy(this.gameObject);
            }));
        }
        seq.OnComplete(() =>
        {
            seq = null;
        });
        // Decremented after building, so the third call sees 1 and takes the destroy branch.
        countDamage--;
    }

    public void StartDestroy(Quaternion lookRotation)
    {
        CameraThrow();
        transform.rotation = lookRotation;
        Damage();
    }
    public void CameraThrow()
    {
        WhereSee = null;
        GetComponent<Rigidbody>().isKinematic = false;
    }

    [ContextMenu("RL")]
    public void RotateLeft()
    {
        // The sweep window moves in 45-degree steps and wraps between 0 to 45 and 315 to 360 at
        // the ends.
        if (minAngle == 0)
        {
            minAngle = 315;
            maxAngle = 360;
        }
        else
        {
            minAngle -= 45f;
            maxAngle -= 45f;
        }
    }
    [ContextMenu("RR")]
    public void RotateRight()
    {
        if (maxAngle == 360)
        {
            minAngle = 0f;
            maxAngle = 45f;
        }
        else
        {
            minAngle += 45f;
            maxAngle += 45f;
        }
    }
}
