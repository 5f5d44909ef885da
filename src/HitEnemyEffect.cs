/*
 * On each enable, randomly rotates and rescales the object, then deactivates it after durationLife
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitEnemyEffect : MonoBehaviour {
    Vector3 originScale;
    public float durationLife = 0.2f;
    void Awake()
    {
        // Kept once so each random rescale in OnEnable starts from the original size instead of
        // compounding.
        originScale = transform.localScale;
    }
    private void OnEnable()
    {
        StopAllCoroutines();
        transform.rotation = Quaternion.Euler(0,0, Random.Range(0,360));
        transform.localScale = Random.Range(0.8f, 1.6f) * originScale;
        StartCoroutine(DeActive());
    }

    IEnumerator DeActive()
    {
        yield return new WaitForSeconds(durationLife);
        gameObject.SetActive(false);
    }
}
