/*
 * Awake stores this component as the static Instance, replacing any earlier one.
 */
using UnityEngine;

public class LaserBoxFactory : BoxFactory
{
    public static LaserBoxFactory Instance;

    private void Awake()
    {
        Instance = this;
    }
}
