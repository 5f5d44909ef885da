using UnityEngine;

/// <summary>
/// A trigger box that sends each bullet passing through it on in a new random direction at the same
/// speed.
/// </summary>
public class ChangeDirectionBox : Box
{
    public override void CollsionBullet(AbstractBullet bullet)
    {
        Bullet mBullet = bullet as Bullet;
        if (mBullet == null)
        {
            return;
        }
        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
        Vector2 direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        mBullet.SetVelocity(direction * mBullet.CurrentVelocity.magnitude);
    }
}
