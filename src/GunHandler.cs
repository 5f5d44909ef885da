/*
 * Variations on a base gun, each overriding one or both hooks: the number of shooting turns, or
 * what one turn spawns from the player's spawn position. CreateBullet returns the bullet it makes,
 * so damage changes are applied to that instance afterwards.
 */
using UnityEngine;

public class MaxDamageGun : BaseGun
{
    public int MaxBullet = 3;
    public override void SetUpShootTurnNumber()
    {
        // Fixed at MaxBullet, independent of the player's bullet count.
        ShootTurnNumber = MaxBullet;
    }
    public override void ShootTurn(Vector2 velocity)
    {
        var bullet = CreateBullet(player.spawnPos, player, velocity);
        bullet.Damage = 100000;
    }
}
public class NormalGun : BaseGun
{
    public override void ShootTurn(Vector2 velocity)
    {
        CreateBullet(player.spawnPos, player, velocity);
    }
}


public class SGun : BaseGun
{
    [SerializeField]
    private float rorateAngle = 15;
    public override void ShootTurn(Vector2 velocity)
    {
        // Rotating about the z axis spreads the shot in the 2D plane. With the default 15 degrees,
        // each turn fires three bullets: straight, 15 degrees one way, and 15 degrees the other.
        var vAdd = Quaternion.AngleAxis(rorateAngle, Vector3.forward) * velocity;
        var vRemove = Quaternion.AngleAxis(-rorateAngle, Vector3.forward) * velocity;
        CreateBullet(player.spawnPos, player, velocity);
        CreateBullet(player.spawnPos, player, vAdd);
        CreateBullet(player.spawnPos, player, vRemove);
    }
}


public class XBulletGun : NormalGun
{
    public float XBullet = 1.5f;
    public override void SetUpShootTurnNumber()
    {
        // Rounds up, so a fractional product still adds a turn: 5 bullets times 1.5 gives 7.5,
        // which becomes 8 turns.
        ShootTurnNumber = Mathf.CeilToInt(player.CurrentBulletNumber * XBullet);
    }
}

public class XDamgeGun : BaseGun
{
    public int xDamage = 2;
    public override void ShootTurn(Vector2 velocity)
    {
        var bullet = CreateBullet(player.spawnPos, player, velocity);
        bullet.Damage *= xDamage;
    }
}
