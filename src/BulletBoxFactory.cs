using UnityEngine;

public class BulletBoxFactory : BoxFactory
{
    public static BulletBoxFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
