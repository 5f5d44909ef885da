/*
 * Holds the serializable settings for one character, with inspector defaults; Player.SetPlayerInfo
 * reads its type, Damage and Bullet values.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAttribute {
    public PlayerType playerType;
    public string Name = "Player A";
    public int Age = 20;
    public int Damage = 1;
    public int Bullet = 1;
    public string SkillDescription = "No Write";
    public string BIO = string.Empty;
    public int CoinPrice = 100;
    public bool isCurrent;
    public bool isLocked = true;
    public bool isComing;
}
