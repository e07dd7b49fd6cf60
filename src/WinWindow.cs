/*
 * Win screen, shown by enabling Parent and itself. Both navigation buttons reset timeScale to 1
 * and load scene 0, and the other two open external links through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class WinWindow : MonoBehaviour
{
    public GameObject Parent;
    public void PressGoToChooseLevel()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void PressGoToMainMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    public void PressRateUs()
    {
        Application.OpenURL("market://details?id=com.example.nightgame");
    }
    public void PressMoreGames()
    {
        Application.OpenURL("market://search?q=pub:Example+Publisher");
    }
    public void OpenWindow()
    {
        Parent.SetActive(true);
        gameObject.SetActive(true);
    }
}
