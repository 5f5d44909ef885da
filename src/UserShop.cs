/*
 * Serializable container holding a list of player types, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UserShop
{
	public List<PlayerType> players = new List<PlayerType>();
}
