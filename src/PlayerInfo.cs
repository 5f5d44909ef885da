/*
 * Asset that holds a player's attribute data and the sprites used for its UI, body, bullets and
 * special skill.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerInfo", menuName = "Oblatra/CreatePlayerInfo", order = 10)]
[System.Serializable]
public class PlayerInfo : ScriptableObject
{
    public PlayerAttribute playerAttribute;

    public Sprite GraphicUI;

    public Sprite BodyGraphic;

    public Sprite BulletGraphic;

    public Sprite SpecialSkillGraphic;
}
