using UnityEngine;

public static class TeamsGroupsManager
{
	static TeamsGroup[] teamsGroups;

	/// <summary>
	/// The groups are the scriptables in Resources/TeamsGroups, loaded once, in name order.
	/// </summary>
	public static TeamsGroup GetTeamsGroupByIndex(int index)
	{
		if (teamsGroups == null)
		{
			teamsGroups = Resources.LoadAll<TeamsGroup>("TeamsGroups");
		}
		return teamsGroups[index];
	}
}
