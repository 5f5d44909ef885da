using UnityEngine;

public class ChangeDirectionBoxFactory : BoxFactory
{
    public static ChangeDirectionBoxFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
