/*
 * Shows a reward message; Resume hides the window first, then reports false so its listener
 * unpauses the game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PriceWindow : MonoBehaviour
{
    public Action<bool> PressResumeEvent;
    public Text LabelText;
    public void ShowWindow(string text)
    {
        LabelText.text = text;
        gameObject.SetActive(true);
    }
    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }
    public void PressResume()
    {
        CloseWindow();
        PressResumeEvent?.Invoke(false);
    }
}
