/*
 * Awake stores this component as the static Instance, replacing any earlier one.
 */
using UnityEngine;

public class EnemyDeadParticleFactory : PoolFactory<EnemyDeadParticle>
{
    public static EnemyDeadParticleFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
