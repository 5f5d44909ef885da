/*
 * Exposes the pool of EnemyBox objects, keyed by EnemyBoxType, through a static Instance.
 */
using UnityEngine;

public class EnemyBoxEnumFactory : EnumPool<EnemyBoxType, EnemyBox>
{
    public static EnemyBoxEnumFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
