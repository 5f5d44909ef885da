using UnityEngine;

public class CoinBoxFactory : BoxFactory
{
    public static CoinBoxFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
