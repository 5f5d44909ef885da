using UnityEngine;


public enum BoxType
{
    //QUAN TRỌNG: giá trị các enum không được sửa vì game đã publish
    None = 0,
    Enemy = 1,
    /// <summary>
    /// Implicit values continue from Enemy, so Coin is 2 and Boom is 6; append new kinds only at
    /// the end.
    /// </summary>
    Coin,
    Bullet,
    ChangeDirection,
    Laser,
    Boom
}

public enum EnemyBoxType
{
    Normal = 0,
    Block
}

public interface IBox
{
    Box Create(Grid grid, int x, int y);
}

public enum PlayerType
{
    Cowboy = 0,
    Hunter,
    ScaryGirl,
    OldMan,
    YoungMan,

    Congan,
    Daden,
    SungTrau,
    IceMan,
    IceKing,

    TienSyDien,
    BachKimBoy,
    Hacker,
    IceGirl,
    TocXuGirl
}

public interface IInitBullet
{
    void Init(Sprite sprite, float damage);
}
