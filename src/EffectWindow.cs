/*
 * Plays on-screen reactions to game events: a delayed night-number animation, a red damage overlay
 * that fades out, a camera shake with vibration on heavy hits, and a death overlay that fades in.
 * Each effect runs as a coroutine started by name, so later calls can stop a running one with that
 * same string. The damage and death fades read the shared IsPause flag and hold their alpha while
 * it is set. The shake suspends the player controller and restores the camera rotation when it
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EffectWindow : MonoBehaviour
{
    public Transform CameraPlayer;
    public MonoBehaviour PersanController;
    public NightCountText nightCountText;
    public Image DamageImage;
    
    /// <summary>
    /// Set only through PauseChanged; both fade loops freeze their alpha while it is true.
    /// </summary>
    bool IsPause;
    public void PauseChanged(bool value)
    {
        IsPause = value;
        nightCountText.anim.playbackTime = IsPause ? 0f : 1f;
    }
    public void SayAboutNumberNight(int night)
    {
        // The coroutine waits one second before setting and playing the number animation.
        StartCoroutine("CoroutineSayAboutNumberNight", night);
    }
    private IEnumerator CoroutineSayAboutNumberNight(int night)
    {
        yield return new WaitForSeconds(1f);
        nightCountText.NumberText = night;
        nightCountText.PlayAnimation();
    }

    public void ShowDamage(bool IsLargeDamage)
    {
        // Stopping the running fade first lets a new hit restart the overlay from its full
        // starting alpha, so two fades never fight over the same color.
        StopCoroutine("CoroutineShowDamage");
        StartCoroutine("CoroutineShowDamage", IsLargeDamage);
        if (IsLargeDamage)
            StartCoroutine("CoroutineSakeCamera");
    }

    public void ShowDeath()
    {
        // A running shake would switch player control back on when it ends.
        StopCoroutine("CoroutineSakeCamera");
        PersanController.enabled = false;
        StartCoroutine("CoroutineShowDeath");
    }

    IEnumerator CoroutineShowDamage(bool IsLargeDamage)
    {
        Color tempColor = DamageImage.color;
        // Heavy hits start at alpha 0.5, light ones at 0.2.
        tempColor.a = IsLargeDamage ? 0.5f : 0.2f;
        DamageImage.color = tempColor;
        while (true)
        {
            if (!IsPause)
            {
                // Below 0.03 the lerp would creep toward zero ever more slowly, so the overlay is
                // snapped to fully transparent and the loop ends.
                if (tempColor.a < 0.03f)
                {
                    tempColor.a = 0f;
                    DamageImage.color = tempColor;
                    break;
                }
                // Each frame keeps a (1 - deltaTime) share of the alpha; at 60 fps 0.5 becomes
                // about 0.492, so the fade is gradual and depends on frame rate.
                tempColor.a = Mathf.Lerp(tempColor.a, 0f, Time.deltaTime);
                DamageImage.color = tempColor;
                yield return new WaitForEndOfFrame();
            }
            else yield return null;
        }
    }

    IEnumerator CoroutineSakeCamera()
    {
        // count drops by 2 from 30 to 0, giving 15 swings of three physics steps each (tilt to
        // -count, level, tilt to +count on Z), so the shake shrinks as it goes.
        int count = 30;
        Handheld.Vibrate();
        PersanController.enabled = false;
        Quaternion NormAngle = CameraPlayer.rotation;
        while (count != 0)
        {
            CameraPlayer.eulerAngles = CameraPlayer.eulerAngles.SetZ(-count);
            yield return new WaitForFixedUpdate();
            CameraPlayer.eulerAngles = CameraPlayer.eulerAngles.SetZ(0);
            yield return new WaitForFixedUpdate();
            CameraPlayer.eulerAngles = CameraPlayer.eulerAngles.SetZ(count);
            yield return new WaitForFixedUpdate();
            count -= 2;
        }
        // The rotation saved before the shake is restored exactly, undoing whatever the Z tilts
        // left behind.
        CameraPlayer.rotation = NormAngle;
        PersanController.enabled = true;
    }
    private IEnumerator CoroutineShowDeath()
    {
        // A still-running damage fade would pull the alpha down while this loop raises it.
        StopCoroutine("CoroutineShowDamage");
        Color tempColor = DamageImage.color;
        DamageImage.color = tempColor;
        while (true)
        {
            if (!IsPause)
            {
                // The overlay stops at 0.8 alpha, leaving the scene partly visible behind it.
                if (tempColor.a >= 0.8f)
                {
                    break;
                }
                // Lerping toward 1 passes 0.8, where the loop ends.
                tempColor.a = Mathf.Lerp(tempColor.a, 1f, Time.deltaTime);
                DamageImage.color = tempColor;
                yield return new WaitForEndOfFrame();
            }
            else yield return null;
        }
    }
}
