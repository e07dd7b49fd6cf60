/*
 * Shows or hides a window by switching its whole GameObject on or off; subclasses can override
 * both.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    public virtual void ShowWindow()
    {
        gameObject.SetActive(true);
    }
    public virtual void CloseWindow()
    {
        gameObject.SetActive(false);
    }
}
