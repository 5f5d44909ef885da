using UnityEngine;

public class BulletFactory : PoolFactory<Bullet>
{
    public static BulletFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
