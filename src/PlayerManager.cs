/*
 * Keeps the list of PlayerInfo entries as an editor-created asset and looks entries up by
 * PlayerType, returning the first match in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayersManager", menuName = "Oblatra/PlayersManager", order = 100)]
[System.Serializable]
public class PlayerManager : ScriptableObject
{
	public List<PlayerInfo> playerList;

	public List<PlayerAttribute> GetAllPlayerAttribute (){
		List<PlayerAttribute> result = new List<PlayerAttribute>();
		foreach(var i in playerList){
			result.Add(i.playerAttribute);
		}
		return result;
	}

	public PlayerInfo GetPlayerInfo (PlayerType playerType) {
		foreach(var i in playerList) {
			if(i.playerAttribute.playerType == playerType) {
				return i;
			}
		}
		// Reached when no entry matches, so every PlayerType that is queried needs an entry in
		// playerList.
		throw new System.Exception("Not exist PlayerInfo same playerAttribute");
	}
}
