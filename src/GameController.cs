/*
 * Acts as the hub of one play session: Awake links the player, enemy, GUI controller and video
 * camera controller through events, and LateUpdate counts down each night while the game runs.
 * Picking up resources, shooting and placing a camera each cast a ray from the centre of the
 * player's camera, each with its own range. Winning or losing clears IsGameStarted, which stops
 * the countdown. The reward buttons pause the game, grant a resource and hide themselves for 30
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    public GameGUIController gameGUIController;
    public GameVideoCameraController videoCamerasController;
    public Player player;
    public Enemy enemy;
    private float level;
    private float Timer;
    private bool IsPause;
    private bool IsGameStarted;
    
    /// <summary>
    /// These fields are passed by ref to gameGUIController.Init, which adds the HUD refresh methods
    /// to them, so invoking them here updates the bars.
    /// </summary>
    public Action<float> NewValueHPEvent, NewValueSatietyEvent, NewValueLightEnergyEvent, NewValueTimerEvent;
    
// includes actions of elements to which you can get access
    private void Awake()
    {
        gameGUIController.PressPauseEvent += ChangePause;
        // Passed by ref because delegates are immutable: each += inside Init builds a new
        // delegate, and only ref writes it back into these fields. This runs before player.Init,
        // so the HUD handlers are already attached.
        gameGUIController.Init(ref NewValueHPEvent, ref NewValueSatietyEvent, ref NewValueTimerEvent, ref NewValueLightEnergyEvent, PressbGetResourceHandler, videoCamerasController);
        videoCamerasController.Init();
        
        enemy.IdieEvent += GameComplete;

        player.StartSeeEvent += PlayerStartSee;
        player.EndSeeEvent += PlayerDontSee;
        player.IDieEvent += GameLose;
        player.DamageEvent += PlayerGetDamageHandler;
        player.SatietyChangeEvent += food => { NewValueSatietyEvent?.Invoke(food); };
        player.LightEnergyChangeEvent += FlashLightEnergyChanged;

        player.PlayerFireFromPistolEvent += PressbFireAttack;

        player.Init();
    }
    private void Start()
    {
        StartNewPlay();
    }
// background of new game
    public void StartNewPlay()
    {
        player.Init();
        enemy.Init();
        // Starts at -1 so that the increment in NextNight makes the first night 0.
        level = -1;
        NextNight();
        IsGameStarted = true;
        IsPause = false;
    }
// method for night entry initialization
    public void NextNight()
    {
        level++;
        // Nights 0 to 4 are played, one a title; passing night 4 counts as a win.
        if (level > 4) { GameComplete(); return; }
        // Night length grows by a minute: night 0 lasts 240s, night 4 lasts 480s.
        Timer = (4 + level) * 60;
        gameGUIController.SayAboutNumberNight((int)level);
    }
// pause method
    public void ChangePause(bool value)
    {
        player.ChangePause(value);
        // A timeScale of 0 stops Time.deltaTime, so the night countdown in LateUpdate halts, and
        // the scaled WaitForSeconds in TimeOnButtons halts as well.
        Time.timeScale = value ? 0 : 1;
        Debug.Log(value);
    }
// "take damage" event processing
    public void PlayerGetDamageHandler(float HP, bool ISLargeDamage)
    {
        // HP goes to the HUD through the event; ISLargeDamage is only passed on to the damage
        // effect.
        NewValueHPEvent?.Invoke(HP);
        gameGUIController.ShowDamagePlayer(ISLargeDamage);
    }
// event handling "flash light energy changed"
    private void FlashLightEnergyChanged(float energy)
    {
        // The HUD takes a fraction, so energy 75 is sent as 0.75.
        NewValueLightEnergyEvent?.Invoke(energy / 100);
         // With energy under 50, each change has a 0.1 in 100 chance of starting the AnimNoise
         // flashlight scenario.
         if (energy < 50 && Random.Range(0f, 100f) < 0.1f) player.StartFlashLightScenario(FlashLightScenarioState.AnimNoise);
    }
    // win method
    [ContextMenu("Win")]
    public void GameComplete()
    {
        // Clearing IsGameStarted stops the countdown in LateUpdate; Timer keeps its last value.
        IsGameStarted = false;
        gameGUIController.OpenWinWindow();
    }
// lose method
    [ContextMenu("Lose")]
    public void GameLose()
    {
        IsGameStarted = false;
        Debug.Log("YouLose");
        gameGUIController.ShowDeathPlayer();
    }
    void Update()
    {
        // Draws a 9-unit red line along the player's facing in the Scene view, the same length as
        // the pickup ray.
        Debug.DrawLine(
            player.transform.position,
            player.transform.position + player.transform.forward * 9f,
            Color.red
        );
    }
    [ContextMenu("AddAmmo")]
    void AddAmmo()
    {
        player.AddAmmo(30);
    }
    private void LateUpdate()
    {
        if (!IsPause & IsGameStarted)
        {
            Timer -= Time.deltaTime;
            // When the timer reaches zero it is clamped, and NextNight either sets the next
            // night's length or ends the game after night 4.
            if (Timer <= 0)
            {
                Timer = 0;
                NextNight();
            }

            // Divides by the night's own length, so the bar starts full.
            NewValueTimerEvent?.Invoke(Timer / ((4 + level) * 60));
        }
    }
// set camera to viewed position
    public void SetCamera()
    {
        RaycastHit hitInfo;
        // Viewport point (0.5, 0.5) is the centre of the view, so the ray follows the player's
        // line of sight.
        Ray ray = player.PlayerCamera.ViewportPointToRay(new Vector2(0.5f, 0.5f));
        // A miss leaves hitInfo at its default value, whose collider is null, so the check below
        // covers that case.
        Physics.Raycast(ray, out hitInfo, 4f);
        if (hitInfo.collider != null)
        {
            if (!hitInfo.transform.CompareTag("VideoCamera") && !hitInfo.transform.CompareTag("Enemy"))
            {
                // The rotation looks from the hit point back toward the player, so the placed
                // camera faces the player.
                videoCamerasController.SetCameraToPosition(hitInfo.point, Quaternion.LookRotation( player.transform.position - hitInfo.point));
            }
        }
    }
// the method of addition of a resource when clicking on a button
    public void PressbGetResourceHandler(Tags tag)
    {
        RaycastHit hitInfo;
        Ray ray = player.PlayerCamera.ViewportPointToRay(new Vector2(0.5f, 0.5f));
        Physics.Raycast(ray, out hitInfo, 9f);
        // The hit object's tag must equal the enum name, so Tags.Food needs the tag "Food", and a
        // button cannot take a different kind of object.
        if (hitInfo.transform != null && hitInfo.transform.CompareTag(tag.ToString()))
        {
            switch (tag)
            {
                case Tags.Food:
                    // Use() returns the amount the resource yields, which goes straight to the
                    // player.
                    player.AddSatiety(hitInfo.collider.GetComponent<GameResource>().Use());
                    break;
                case Tags.Ammo:
                    player.AddAmmo(hitInfo.collider.GetComponent<GameResource>().Use());
                    break;
                case Tags.Aid:
                    player.AddHealth(hitInfo.collider.GetComponent<GameResource>().Use());
                    gameGUIController.gameGUIWindow.RefreshHP(player.GetHPFillAmount());
                    break;
                case Tags.Energy:
                    player.AddEnergy(hitInfo.collider.GetComponent<GameResource>().Use());
                    break;
                case Tags.VideoCamera:
                    // GameVideoCamera is looked up on the hit transform rather than the collider,
                    // so it must sit on the object whose tag was checked.
                    videoCamerasController.RemoveCamera(hitInfo.transform.GetComponent<GameVideoCamera>());
                    break;
            }
        }
    }
// actions on shooting events
    public void PressbFireAttack()
    {
        RaycastHit hitInfo;
        Ray ray = player.PlayerCamera.ViewportPointToRay(new Vector2(0.5f, 0.5f));
        // Shots reach 30 units, and only hits tagged Enemy deal damage, applied at the hit point.
        Physics.Raycast(ray, out hitInfo, 30f);
        if (hitInfo.collider != null)
        {
            Debug.Log("Hit");
            if (hitInfo.transform.CompareTag("Enemy"))
            {
                enemy.Damage(hitInfo.point);
            }
        }
    }
// objects on and off events
    public void PlayerStartSee(Tags tag)
    {
        gameGUIController.OnVisibleButton(tag);
    }

    public void PlayerDontSee(Tags tag)
    {
        gameGUIController.OffVisibleButton(tag);
    }
// methods handling commercial actions
    public void PressWantAddHP()
    {
        // A reward follows only when AdsWrapper.ShowRewAds returns true: the game is paused, the
        // HUD closes, the reward is granted, and then the buttons are hidden.
        if (AdsWrapper.ShowRewAds())
        {
            ChangePause(true);
            gameGUIController.CloseGuiWindow();
            ShowedADS(0);
            OffButtonsADS();
        }
    }
    [ContextMenu("AddFood")]
    public void PressWantAddFood()
    {
        if (AdsWrapper.ShowRewAds())
        {
            ChangePause(true);
            gameGUIController.CloseGuiWindow();
            ShowedADS(1);
            OffButtonsADS();
        }
    }
    public void PressWantAddEnergy()
    {
        if (AdsWrapper.ShowRewAds())
        {
            ChangePause(true);
            gameGUIController.CloseGuiWindow();
            ShowedADS(2);
            OffButtonsADS();
        }
    }
    /// <summary>
    /// An idResource of 0 gives health, 1 gives food and 2 gives energy, each 100; any other value
    /// does nothing. The price window's resume button later unpauses the game through
    /// GameGUIController.PauseChange(false).
    /// </summary>
    private void ShowedADS(int idResource)
    {
        switch(idResource)
        {
            case 0:
                gameGUIController.ShowPriceWindow("YOU'VE GOT FULL HEALTH");
                player.AddHealth(100);
                gameGUIController.gameGUIWindow.RefreshHP(player.GetHPFillAmount());
                break;
            case 1:
                gameGUIController.ShowPriceWindow("YOU'VE GOT FULL FOOD");
                player.AddSatiety(100);
                break;
            case 2:
                gameGUIController.ShowPriceWindow("YOU'VE GOT FULL ENERGY");
                player.AddEnergy(100);
                break;
        }
    }
    public GameObject[] ButtonsADS;
    private void OffButtonsADS()
    {
        foreach(GameObject item in ButtonsADS)
        {
            item.SetActive(false);
        }
        // StartCoroutine with a string finds the method by name, so renaming TimeOnButtons keeps
        // the buttons from coming back.
        StartCoroutine("TimeOnButtons");
    }
    IEnumerator TimeOnButtons()
    {
        // This counts scaled time, so the 30 seconds only pass while the game is unpaused, and the
        // reward flow starts paused.
        yield return new WaitForSeconds(30);
        foreach (GameObject item in ButtonsADS)
        {
            item.SetActive(true);
        }
    }
}
