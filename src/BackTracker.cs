/*
 * When Escape is released, raises the static OnBackClick event for subscribers, then sends an
 * OnBackClick message to this object's components.
 */
using UnityEngine;
using UnityEngine.Events;

public delegate void EmptyEvent ();

public class BackTracker : MonoBehaviour
{
  public static event EmptyEvent OnBackClick;

  private void Update ()
  {
    if (Input.GetKeyUp (KeyCode.Escape))
    {
      if (OnBackClick != null)
        OnBackClick ();

      SendMessage ("OnBackClick");
    }
  }
}
