using UnityEngine;

/// <summary>
/// Empty component; it adds no behaviour where it is attached.
/// </summary>
public class RotatePanel : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
