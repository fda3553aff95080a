/*
 * Holds, in static fields, the stats the shop shows for one team, so any script can read them
 * after a team is chosen. Both methods derive everything from the team's saved evolution index:
 * base stats from the team group table, current stats as base plus added stats for that index,
 * next stats as current plus the next step, price from the next step's w, and the maximum as base
 * plus 5 on each axis.
 */
using UnityEngine;

public class ShopData : MonoBehaviour
{
	static string teamNameRead = string.Empty;
	public static string teamName = string.Empty;
	public static TeamData td;
	public static bool isPurchased = false;
	public static Vector3 baseStats = Vector3.zero;
	public static Vector3 elementStats = Vector3.zero;
	public static Vector3 nextStepStats = Vector3.zero;
	public static Vector3 maxStats = Vector3.zero;
	static Vector3 maxStatsDelta = new Vector3(5, 5, 5);
	public static int upgradeHcPrice = 0;
	public static bool isDataLoaded = false;

	public static void UpdateShopData(int tgIndex, int tIndex)
	{
		teamName = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamName;
		td = FilesOperations.ReadTeamData(tgIndex, tIndex);
		if (td == null) { td = new TeamData(); }
		upgradeHcPrice = Mathf.FloorToInt(TeamsManager.GetNextStat(td.currentStatsEvoIndex).w);
		baseStats = TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex).teamBasicStats[tIndex];
		elementStats = baseStats + TeamsManager.GetAddedStats(td.currentStatsEvoIndex);
		// The Vector4 sum adds all four parts and assigning back to Vector3 drops w, so only x, y,
		// z are kept; e.g. (70,60,50) plus next step (2,1,1,30) gives (72,61,51), and w 30 is the
		// price.
		nextStepStats = (Vector4)elementStats + TeamsManager.GetNextStat(td.currentStatsEvoIndex);
		maxStats = baseStats + maxStatsDelta;
	}
	public static void ModifyShopData(int tgIndex, int tIndex)
	{
		// Unlike UpdateShopData there is no fallback when no team file exists; the data read here
		// is written back at the end.
		td = FilesOperations.ReadTeamData(tgIndex, tIndex);
		upgradeHcPrice = Mathf.FloorToInt(TeamsManager.GetNextStat(td.currentStatsEvoIndex).w);
		baseStats = TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex).teamBasicStats[tIndex];
		elementStats = baseStats + TeamsManager.GetAddedStats(td.currentStatsEvoIndex);
		nextStepStats = (Vector4)elementStats + TeamsManager.GetNextStat(td.currentStatsEvoIndex);
		maxStats = baseStats + maxStatsDelta;
		FilesOperations.SaveTeamData(td, tgIndex, tIndex);
	}
}
