using UnityEngine;

/// <summary>
/// Anything that damages the boxes it touches: the player's bullets and the laser and bomb areas.
/// </summary>
public abstract class AbstractBullet : MonoBehaviour
{
    public int Damage = 1;
}
