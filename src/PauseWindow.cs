/*
 * Pause menu whose label resets to "Pause" each time it is shown. Resume reports false to its
 * listener, and the restart and menu buttons reset timeScale to 1, then load scene 1 or 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseWindow : MonoBehaviour
{
    public Action<bool> PressResumeEvent;
    public Text LabelText;
    public void ShowWindow()
    {
        gameObject.SetActive(true);
        ChangeLabelText();
    }
    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }
    public void PressResume()
    {
        PressResumeEvent?.Invoke(false);
    }
    public void PressRestart()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }
    public void PressToMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void ChangeLabelText(string text = "Pause")
    {
        LabelText.text = text;
    }
}
