/*
 * Fires a volley of shots for a player. Shoot starts a coroutine that waits one frame, sets the
 * shot count, and then calls the subclass's ShootTurn once per shot with a fixed velocity, spacing
 * the shots by the player's RateSpawnTime. The callback registered through OnComplete runs right
 * after the last shot. CreateBullet gives subclasses a pooled bullet set up from the player's
 * graphic and damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseGun : MonoBehaviour
{
    public Player player;
    public System.Action CompleteShoot;
    public abstract void ShootTurn(Vector2 velocity);

    [HideInInspector]
    public int ShootTurnNumber;

    public BaseGun Shoot(Vector2 direction)
    {
        CompleteShoot = null;
        // The one-frame wait at the start of ShootRoutine lets an OnComplete call chained after
        // Shoot returns set CompleteShoot before any shot fires.
        StartCoroutine(ShootRoutine(direction, player));
        return this;
    }
    IEnumerator ShootRoutine(Vector2 direction, Player player)
    {
        yield return null;
        SetUpShootTurnNumber();
        // Example: direction (3,4) with BulletSpeed 10 normalizes to (0.6,0.8) and gives a
        // velocity of (6,8).
        Vector2 velocity = direction.normalized * player.BulletSpeed;
        player.ToDisplayBullet = ShootTurnNumber;

        // With ShootTurnNumber 3 and RateSpawnTime 0.5, shots fire at about 0, 0.5 and 1.0 s, and
        // the counter goes 2, 1, 0.
        for (int i = 0; i < ShootTurnNumber; i++)
        {
            GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.shootClip);
            player.ToDisplayBullet--;
            player.ShootAnimationEffect();
            ShootTurn(velocity);
            if (i == ShootTurnNumber - 1)
            {
                if (CompleteShoot != null)
                {
                    CompleteShoot();
                }
                else
                {
                    Debug.LogWarning("Why null");
                }
            }
            yield return new WaitForSeconds(player.RateSpawnTime);
        }
    }

    public virtual void SetUpShootTurnNumber()
    {
        ShootTurnNumber = player.CurrentBulletNumber;
    }


    public virtual BaseGun OnComplete(System.Action action)
    {
        CompleteShoot = action;
        return this;
    }

    public void StopSpawnBullet()
    {
        StopAllCoroutines();
    }

    public Bullet CreateBullet(Transform spawnPos, Player player, Vector2 velocity)
    {
        Bullet result = BulletFactory.Instance.GetInstance();
        result.SetGraphic(player.bulletGraphic);
        result.Damage = player.playerDamage;
        result.SetStartPos(spawnPos.position).SetVelocity(velocity);
        return result;
    }
}
