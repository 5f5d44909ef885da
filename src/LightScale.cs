/*
 * Pulses the light each frame: intensity swings between 0.1 and 0.3, and range between 0.95 and
 * 1.05 at ten times the rate.
 */
using UnityEngine;

public class LightScale : MonoBehaviour
{
    public Light mLight;

    private void Update()
    {
        mLight.intensity = 0.2f + 0.1f * Mathf.Sin(Time.time);
        mLight.range = 1f + 0.05f * Mathf.Sin(Time.time * 10);
    }
}
