/*
 * Pulses the object's uniform scale between 1.0 and 1.1 every frame; IsSinus picks sine or cosine,
 * so two buttons can pulse out of step.
 */
using UnityEngine;
using UnityEngine.UI;


public class ConversionButton : MonoBehaviour
{
    public bool IsSinus;
    public float speed;
    private Transform mytransform;
    public void Awake()
    {
        mytransform = transform;
    }
    private void LateUpdate()
    {
        float koef = 1.05f + (IsSinus?Mathf.Sin(Time.time * speed):Mathf.Cos(Time.time * speed))* 0.05f;
        mytransform.localScale = new Vector3(koef, koef, koef);
    }
}
