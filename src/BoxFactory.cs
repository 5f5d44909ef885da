/*
 * Takes a Box from the pool and registers it at cell (x, y) of the given grid.
 */
using UnityEngine;

public abstract class BoxFactory : PoolFactory<Box>
{
    public Box Create(Grid grid, int x, int y)
    {
        Box box = GetInstance();
        box.Init(grid, x, y);
        return box;
    }
}
