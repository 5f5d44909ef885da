using UnityEngine;

public class BoomBoxFactory : BoxFactory
{
    public static BoomBoxFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
