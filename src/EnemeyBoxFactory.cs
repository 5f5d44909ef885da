using UnityEngine;

public class EnemeyBoxFactory : BoxFactory
{
    public static EnemeyBoxFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
