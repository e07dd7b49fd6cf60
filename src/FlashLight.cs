/*
 * Controls a spotlight: RefreshIntensity sets its brightness from a factor, and the AnimNoise
 * scenario blinks it twice, holding off while IsPause is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum FlashLightScenarioState
{
    None,
    AnimNoise
}

public class FlashLight : MonoBehaviour
{
    public Light spotlight;
    public FlashLightScenarioState stateFlashLight;
    bool IsPause;

    public void PauseChanged(bool value)
    {
        IsPause = value;
    }
    public void StartFlashLightScenario(FlashLightScenarioState scenario)
    {
        // A running scenario blocks any new one until it resets the state to None.
        if (stateFlashLight != FlashLightScenarioState.None) return;
        if (scenario == FlashLightScenarioState.AnimNoise)
        {
            stateFlashLight = scenario;
            StartCoroutine("CoroutineAnimNoise");
        }
    }
    public void RefreshIntensity(float mull)
    {
        // Below 0.6 intensity is linear, so 0.5 gives 4.1; from 0.6 on it is capped at 8.
        spotlight.intensity = mull < 0.6f ? 8f*mull+0.1f : 8f;
    }
    IEnumerator CoroutineAnimNoise()
    {
        int count = 2;
        while (count != 0)
        {
            // Pause is checked only between blinks; a blink already begun finishes.
            if (!IsPause)
            {
                yield return new WaitForSeconds(0.05f);
                spotlight.enabled = false;
                yield return new WaitForSeconds(0.05f);
                spotlight.enabled = true;
                count--;
            }
            else yield return null;
        }
        stateFlashLight = FlashLightScenarioState.None;
    }
}
