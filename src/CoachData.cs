/// <summary>
/// Four first-visit flags, true when new, saved by FilesOperations as JSON.
/// </summary>
[System.Serializable]
public class CoachData
{
	public bool firstTimeShop = true;
	public bool firstTimeShopLeagues = true;
	public bool firstTimeShopTeams = true;
	public bool firstTimeShopStrategies = true;
}
