/*
 * Speeds up game time while the pointer is held on this UI element, then brings it back down when
 * the pointer is released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PressDownUp : EventTrigger
{
    private bool isDown;

    public float timeScale;

    public float MaxScale = 3f;

    private void Update()
    {
        if (isDown)
        {
            if (timeScale < MaxScale)
            {
                // Time.deltaTime is itself scaled, so the ramp speeds up as time speeds up. The
                // last step can pass MaxScale slightly, for example 2.99 plus 0.02 gives 3.01.
                timeScale += Time.deltaTime;
                Time.timeScale = timeScale;
            }
        }
    }

    public override void OnPointerDown(PointerEventData data)
    {
        Debug.Log("Mouse Down!");
        isDown = true;
        timeScale = 1f;
    }

    public override void OnPointerUp(PointerEventData data)
    {

        Debug.Log("Mouse UP!");
        isDown = false;
        Time.timeScale = 1f;
        StopAllCoroutines();
        StartCoroutine(ResetScaleRoutine());
    }


    IEnumerator ResetScaleRoutine()
    {
        Debug.Log("TimeScale: " + Time.timeScale);
        Time.timeScale = 0.5f;
        // WaitForSeconds counts scaled time, so this pause lasts longer in real time while
        // timeScale is below 1. For example, 0.5 scaled seconds at a scale of 0.5 takes 1 real
        // second.
        yield return new WaitForSeconds(0.5f);
        while (Time.timeScale > 1f)
        {
            Time.timeScale -= 0.2f;
            Debug.Log("TimeScale: " + Time.timeScale);
            yield return new WaitForSeconds(0.5f);
        }
        Time.timeScale = 1f;

    }
}
