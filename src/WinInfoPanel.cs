/*
 * Forwards an animation event to EndAnimateEvent subscribers, if there are any.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinInfoPanel : MonoBehaviour
{
    public Action EndAnimateEvent;

// USED IN ANIMATION
    public void EndAnimate()
    {
        EndAnimateEvent?.Invoke();
    }
}
