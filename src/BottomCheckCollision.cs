/*
 * Watches a bottom trigger: an EnemyBox entering it raises OnBoxCollison, and any other box
 * entering is simply deactivated.
 */
using System;
using UnityEngine;

public class BottomCheckCollision : MonoBehaviour
{
    public event Action OnBoxCollison;
    void OnTriggerEnter2D(Collider2D other)
    {
        Box box = other.GetComponent<Box>();
        if (box != null)
        {
            if (box.GetType() == typeof(EnemyBox))
            {
                OnBoxCollison?.Invoke();
            }
            else
            {
                box.gameObject.SetActive(false);
            }
        }
    }
}
