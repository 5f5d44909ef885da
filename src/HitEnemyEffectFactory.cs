/*
 * Awake stores this component as the static Instance, replacing any earlier one.
 */
using UnityEngine;

public class HitEnemyEffectFactory : PoolFactory<HitEnemyEffect>
{
    public static HitEnemyEffectFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
