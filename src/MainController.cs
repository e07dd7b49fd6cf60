/*
 * Runs the main menu: Awake loads StaticData once and initializes mainWindow, Start keeps the
 * screen awake and requests ads through AdsWrapper depending on whether this is the first play,
 * and PressPlay hides the menu, shows a loading screen and loads scene index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MainController : MonoBehaviour
{
    public MainWindow mainWindow;
    public GameObject LoadingWindow;
    bool first;
    private void Awake()
    {
        if (!StaticData.loaded)
        {
            StaticData.Init();
        }
        first = SaveController.IsFirstPlay;
        mainWindow.Init();
    }

    private void Start()
    {
        UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (first)
        {
            AdsWrapper.ShowAds(3, AdsWrapper.AdType.Rewarded);
        }
        else
        {
            AdsWrapper.ShowAds(3, AdsWrapper.AdType.Video); 
            AdsWrapper.ShowAds(6, AdsWrapper.AdType.Interstitial);
        }
    }
    [ContextMenu("ClearSaves")]
    void ClearAll()
    {
        SaveController.DeleteAll();
    }
    
    public void PressPlay()
    {
        mainWindow.CloseWindow();
        LoadingWindow.SetActive(true);
        SceneManager.LoadScene(1);
    }
    public void PressClose()
    {
        Application.Quit();
    }
}
