using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's guns: one normal gun, and a special gun for each player type.
/// </summary>
public class GunManager : MonoBehaviour
{
    [Serializable]
    public class SpecialGun
    {
        public PlayerType playerType;
        public BaseGun gun;
    }

    [SerializeField]
    private BaseGun normalGun;
    [SerializeField]
    private List<SpecialGun> specialGuns = new List<SpecialGun>();

    public BaseGun GetNormalGun()
    {
        return normalGun;
    }

    public BaseGun GetSpecialGun(PlayerType playerType)
    {
        foreach (var item in specialGuns)
        {
            if (item.playerType == playerType)
            {
                return item.gun;
            }
        }
        throw new Exception("Not exist special gun for " + playerType);
    }
}
