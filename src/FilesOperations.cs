using UnityEngine;

/// <summary>
/// The player's saved data, each piece saved as JSON through SerializationManager.
/// </summary>
public static class FilesOperations
{
	static T Read<T>(string key)
	{
		string json = SerializationManager.ReadFileString(key, null);
		return json == null ? default(T) : JsonUtility.FromJson<T>(json);
	}

	static string TeamKey(int tgIndex, int tIndex)
	{
		return "Team_" + tgIndex + "_" + tIndex;
	}

	/// <summary>
	/// Null when the team was never saved.
	/// </summary>
	public static TeamData ReadTeamData(int tgIndex, int tIndex)
	{
		return Read<TeamData>(TeamKey(tgIndex, tIndex));
	}

	public static void SaveTeamData(TeamData td, int tgIndex, int tIndex)
	{
		SerializationManager.SaveFile(TeamKey(tgIndex, tIndex), td);
	}

	public static void SetTeamPurchased(int tgIndex, int tIndex)
	{
		TeamData td = ReadTeamData(tgIndex, tIndex) ?? new TeamData();
		td.isPurchased = true;
		SaveTeamData(td, tgIndex, tIndex);
	}

	public static void UnlockFormation(int index)
	{
		SerializationManager.SaveFile("Formation_" + index, true);
	}

	public static SavedPlayerData ReadSavedPlayerData()
	{
		return Read<SavedPlayerData>("PlayerData") ?? new SavedPlayerData();
	}

	public static void SavePlayerData(SavedPlayerData spd)
	{
		SerializationManager.SaveFile("PlayerData", spd);
	}

	public static CoachData ReadSavedCoachData()
	{
		return Read<CoachData>("CoachData") ?? new CoachData();
	}

	public static void SaveCoachData(CoachData cd)
	{
		SerializationManager.SaveFile("CoachData", cd);
	}

	/// <summary>
	/// The coins panel the next shop visit opens on: 0 Gold, 1 Money, -1 none.
	/// </summary>
	public static int ReadGotoCoinsPanelByIndex()
	{
		return int.Parse(SerializationManager.ReadFileString("GotoCoinsPanel", "-1"));
	}

	public static void SaveGotoPanelByIndex(int index)
	{
		SerializationManager.SaveFile("GotoCoinsPanel", index);
	}
}
