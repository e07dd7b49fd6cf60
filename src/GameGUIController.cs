/*
 * Switches between the HUD, TV, pause, price, win and lose windows and relays their button
 * presses. Init must be called before use: it attaches the HUD refresh methods to GameController's
 * value events, wires the window buttons to the camera controller and the resource handler, and
 * routes each pause or resume request through PauseChange.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameGUIController : MonoBehaviour
{
    public GameGUIWindows gameGUIWindow;
    public WatchTVWindow watchTVWindow;
    public EffectWindow effectWindow;
    public PauseWindow pauseWindow;
    public PriceWindow priceWindow;
    public WinWindow winWindow;
    public LoseWindow loseWindow;
    private GameVideoCameraController gameVideoCameraController;

    public Action<bool> PressPauseEvent;

    /// <summary>
    /// The four value events come in by ref, so the += lines below change the caller's fields
    /// rather than local copies.
    /// </summary>
    public void Init(ref Action<float> NewValueHPEvent, ref Action<float> NewValueSatietyEvent, ref Action<float> NewValueTimerEvent, ref Action<float> NewValueLightEnergyEvent, Action<Tags> PressbGetResourceHandler, GameVideoCameraController gameVideoCameraController)
    {
        this.gameVideoCameraController = gameVideoCameraController;

        pauseWindow.PressResumeEvent += PauseChange;
        // Both resume events send false, which PauseChange treats as unpausing.
        priceWindow.PressResumeEvent += PauseChange;

        gameGUIWindow.PressPauseEvent += PauseChange;

        NewValueHPEvent += gameGUIWindow.RefreshHP;
        NewValueSatietyEvent += gameGUIWindow.RefreshSatiety;
        NewValueTimerEvent += gameGUIWindow.RefreshTimer;
        NewValueLightEnergyEvent += gameGUIWindow.RefreshEnergy;

        // This is a plain assignment, so it replaces any delegate RefreshCameraNameText already
        // held.
        gameVideoCameraController.RefreshCameraNameText = watchTVWindow.RefreshCameraName;

        gameGUIWindow.PressbWatchTVEvent += () => {
            StartWatchTV();
            gameVideoCameraController.StartShowCameras();
        };
        // All five buttons share one handler, and the Tags value each event passes decides which
        // resource is taken.
        gameGUIWindow.PressbRemoveCameraEvent += PressbGetResourceHandler;
        gameGUIWindow.PressbEatFoodEvent += PressbGetResourceHandler;
        gameGUIWindow.PressbGetAmmoEvent += PressbGetResourceHandler;
        gameGUIWindow.PressbGetAidEvent += PressbGetResourceHandler;
        gameGUIWindow.PressbGetEnergyEvent += PressbGetResourceHandler;

        // Opening and closing the TV view both set PlayerWatchTV and swap windows before the
        // camera feed is started or stopped.
        watchTVWindow.PressCloseWindowEvent += () => {
            StopWatchTV();
            gameVideoCameraController.StopShowCameras();
        };
        watchTVWindow.PressNextCameraEvent += gameVideoCameraController.ShowNextCamera;
        watchTVWindow.PressPrevCameraEvent += gameVideoCameraController.ShowPrevCamera;
    }
    // block board method
    public void PauseChange(bool pause)
    {
        // Fires first so GameController sets timeScale, then swaps the pause window and the HUD.
        PressPauseEvent?.Invoke(pause);
        effectWindow.PauseChanged(pause);

        if (pause)
        {
            pauseWindow.ShowWindow();
            gameGUIWindow.CloseWindow();
            Debug.Log(true);
        }
        else
        {
            pauseWindow.CloseWindow();
            gameGUIWindow.ShowWindow();
            Debug.Log(false);
        }
    }
    // show resource board
    public void OnVisibleButton(Tags tag)
    {
        RefreshActiveButton(gameGUIWindow.GetNeedButton(tag), true);
    } 
    public void OffVisibleButton(Tags tag)
    {
        RefreshActiveButton(gameGUIWindow.GetNeedButton(tag), false);
    }
    public void RefreshActiveButton(Button button, bool value)
    {
        // A null button is ignored.
        if (button == null)
            return;
        button.gameObject.SetActive(value);
    }
    // video camera board control
    public void StartWatchTV()
    {
        gameVideoCameraController.PlayerWatchTV = true;
        gameGUIWindow.CloseWindow();
        watchTVWindow.ShowWindow();
    }
    public void StopWatchTV()
    {
        gameVideoCameraController.PlayerWatchTV = false;
        watchTVWindow.CloseWindow();
        gameGUIWindow.ShowWindow();
    }
    // game overlay call
    public void SayAboutNumberNight(int night)
    {

        effectWindow.SayAboutNumberNight(night);
    }
    public void ShowDamagePlayer(bool IsLargeDamage)
    {
        effectWindow.ShowDamage(IsLargeDamage);
    }
    public void ShowDeathPlayer()
    {
        effectWindow.ShowDeath();
        // The lose window opens straight after the death effect starts; nothing here waits for the
        // effect.
        OpenLoseWindow();
    }
    public void OpenWinWindow()
    {
        gameGUIWindow.CloseWindow();
        winWindow.OpenWindow();
    }
    public void OpenLoseWindow()
    {
        gameGUIWindow.CloseWindow();
        loseWindow.OpenWindow();
    }
    // show commercial board
    public void ShowPriceWindow(string value)
    {
        priceWindow.ShowWindow(value);
    }
    /// <summary>
    /// Used by the reward flow to hide the HUD while the price window shows.
    /// </summary>
    public void CloseGuiWindow()
    {
        gameGUIWindow.CloseWindow();
    }
}
