/// <summary>
/// A team's saved state; currentStatsEvoIndex picks TeamsManager's next upgrade step.
/// </summary>
[System.Serializable]
public class TeamData
{
	public bool isPurchased;
	public int currentStatsEvoIndex;
	public int matchsPlayed;
	public int lastUpgrade;
}
