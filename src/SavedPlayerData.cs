/// <summary>
/// Coin counts saved as JSON; EventManager's coin adders change the first two.
/// </summary>
[System.Serializable]
public class SavedPlayerData
{
	public int playerSoftCoins;
	public int playerHardCoins;
	public int addedPlayerSoftCoins;
	public int addedPlayerHardCoins;
}
