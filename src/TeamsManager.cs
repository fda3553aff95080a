using UnityEngine;

public static class TeamsManager
{
	/// <summary>
	/// The upgrade after each evolution step: x, y, z stat gains and its price in w. Step 4 is
	/// final; the gains add up to the (5, 5, 5) of ShopData's maximum.
	/// </summary>
	static readonly Vector4[] nextStats =
	{
		new Vector4(2, 1, 1, 1000),
		new Vector4(1, 2, 1, 2500),
		new Vector4(1, 1, 2, 5000),
		new Vector4(1, 1, 1, 10000),
		new Vector4(0, 0, 0, 0)
	};

	public static Team GetTeamByIndex(int tgIndex, int tIndex)
	{
		return TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex).teams[tIndex];
	}

	public static Vector4 GetNextStat(int evoIndex)
	{
		return nextStats[evoIndex];
	}

	/// <summary>
	/// The gains of the steps below evoIndex.
	/// </summary>
	public static Vector3 GetAddedStats(int evoIndex)
	{
		Vector3 added = Vector3.zero;
		for (int i = 0; i < evoIndex; i++)
		{
			added += nextStats[i];
		}
		return added;
	}

	public static Vector3 GetCurrentStats(int tgIndex, int tIndex)
	{
		TeamData td = FilesOperations.ReadTeamData(tgIndex, tIndex);
		return TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex).teamBasicStats[tIndex] +
			GetAddedStats(td == null ? 0 : td.currentStatsEvoIndex);
	}
}
