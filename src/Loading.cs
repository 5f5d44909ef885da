/*
 * Each enable tilts the object to a random whole angle from -30 to 29 degrees.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    void OnEnable()
    {
        transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-30, 30));
    }
}
