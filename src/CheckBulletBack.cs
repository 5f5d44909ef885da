using System;
using UnityEngine;

/// <summary>
/// The trigger below the player: raises OnBulletBack for each bullet that reaches it.
/// </summary>
public class CheckBulletBack : MonoBehaviour
{
    public event Action<Bullet> OnBulletBack;

    void OnTriggerEnter2D(Collider2D other)
    {
        Bullet bullet = other.GetComponent<Bullet>();
        if (bullet != null)
        {
            OnBulletBack?.Invoke(bullet);
        }
    }
}
