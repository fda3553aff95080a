using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One league of teams. teamShopPrice: x soft coins, y hard coins, z real money; the first
/// positive one is the team's price.
/// </summary>
public class TeamsGroup : ScriptableObject
{
	public List<Team> teams;
	public List<Vector3> teamBasicStats;
	public List<Vector3> teamShopPrice;
}

[System.Serializable]
public class Team
{
	public string teamName;
	public Sprite teamShopImage;
}
