/*
 * Shows the lose screen by enabling Parent and itself; each button resets timeScale, which a pause
 * may leave at 0, then loads scene 1 or 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoseWindow : MonoBehaviour
{
    public GameObject Parent;
    public void PressRestart()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }
    public void PressGoToChooseLevel()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void OpenWindow()
    {
        Parent.SetActive(true);
        gameObject.SetActive(true);
    }
}
