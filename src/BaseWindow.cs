using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviours itself; this constructor is not a place for setup.
    /// </summary>
    public BaseWindow()
    {
    }
    public virtual void ShowWindow()
    {
        gameObject.SetActive(true);
    }
    public virtual void CloseWindow()
    {
        gameObject.SetActive(false);
    }
}
