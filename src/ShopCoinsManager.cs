/*
 * Grants the rewards of finished in-app purchases by listening to
 * InAppPurchaseManager.OnFinishedPurchase. A successful product id is mapped to a soft-coin
 * amount, a hard-coin amount or a formation index, or is handled on the spot (max upgrade, team
 * purchase) and returns early. Each grant is saved to the player files, then events are raised so
 * coin labels, messages and panels refresh. The object is kept across scene loads, so its
 * subscription lasts while it stays enabled.
 */
using UnityEngine;

public class ShopCoinsManager : MonoBehaviour
{
	SavedPlayerData spd;
	int softCoinsAmount;
	int hardCoinsAmount;
	/// <summary>
	/// -1 means no formation to unlock.
	/// </summary>
	int formIndex = -1;
	bool exitNow;

	void OnEnable()
	{
		InAppPurchaseManager.OnFinishedPurchase += PurchasedFinished;
	}

	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
	}

	void OnDisable()
	{
		InAppPurchaseManager.OnFinishedPurchase -= PurchasedFinished;
	}

	void PurchasedFinished(bool success, string productId)
	{
		if (success)
		{
			// Reset on every success so amounts from an earlier purchase are not granted again.
			formIndex = -1;
			softCoinsAmount = 0;
			hardCoinsAmount = 0;
			exitNow = false;

			// An unknown id leaves all three values at their reset state, so nothing is granted.
			switch (productId)
			{
				case "softcoins_0": softCoinsAmount = 5000; break;
				case "softcoins_1": softCoinsAmount = 10000; break;
				case "softcoins_2": softCoinsAmount = 25000; break;
				case "softcoins_3": softCoinsAmount = 50000; break;
				case "softcoins_4": softCoinsAmount = 150000; break;
				case "softcoins_5": softCoinsAmount = 500000; break;
				case "hardcoins_0": hardCoinsAmount = 5; break;
				case "hardcoins_1": hardCoinsAmount = 10; break;
				case "hardcoins_2": hardCoinsAmount = 25; break;
				case "hardcoins_3": hardCoinsAmount = 50; break;
				case "hardcoins_4": hardCoinsAmount = 150; break;
				case "hardcoins_5": hardCoinsAmount = 500; break;
				case "formation_0": formIndex = 0; break;
				case "formation_1": formIndex = 1; break;
				case "formation_2": formIndex = 2; break;
				case "formation_3": formIndex = 3; break;
				case "formation_4": formIndex = 4; break;
				case "formation_5": formIndex = 5; break;
				case "formation_6": formIndex = 6; break;
				case "formation_7": formIndex = 7; break;
				case "formation_8": formIndex = 8; break;
				case "formation_9": formIndex = 9; break;
				case "formation_10": formIndex = 10; break;
				case "formation_11": formIndex = 11; break;
				case "formation_12": formIndex = 12; break;
				case "formation_13": formIndex = 13; break;
				case "formation_14": formIndex = 14; break;
				case "maxupgrade_0":
					// Applies to the team stored in GlobalConfiguration; with no saved file a
					// fresh TeamData is used, set to evolution index 4 and saved.
					TeamData tdev = FilesOperations.ReadTeamData(GlobalConfiguration.teamGroupIndex, GlobalConfiguration.teamIndex) ?? new TeamData();
					tdev.currentStatsEvoIndex = 4;
					FilesOperations.SaveTeamData(tdev, GlobalConfiguration.teamGroupIndex, GlobalConfiguration.teamIndex);
					exitNow = true;
					break;
				case "championsteams_0":
					FilesOperations.SetTeamPurchased(GlobalConfiguration.teamGroupIndex, GlobalConfiguration.teamIndex);
					EventManager.CallLoadPanel(ShopMenuPanels.Teams);
					exitNow = true;
					break;
			}

			// Returns before the coin and formation blocks, which stay at their reset values for
			// these ids anyway.
			if (exitNow) { return; }

			if (softCoinsAmount > 0)
			{
				// Player data is read just before the change, so the amount is added to the latest
				// saved totals; for example softcoins_2 adds 25000 to addedPlayerSoftCoins.
				spd = FilesOperations.ReadSavedPlayerData();
				spd.addedPlayerSoftCoins += softCoinsAmount;
				FilesOperations.SavePlayerData(spd);
				EventManager.CallSoftCoinsValueChanges();
				EventManager.CallShowMessage(SentencesReader.instance.Translation(44, -1),
					SentencesReader.instance.Translation(46, -1));
				SerializationManager.SaveFile("topsecret", true);
			}

			if (hardCoinsAmount > 0)
			{
				spd = FilesOperations.ReadSavedPlayerData();
				spd.addedPlayerHardCoins += hardCoinsAmount;
				FilesOperations.SavePlayerData(spd);
				EventManager.CallHardCoinsValueChanges();
				EventManager.CallShowMessage(SentencesReader.instance.Translation(44, -1),
					SentencesReader.instance.Translation(46, -1));
				SerializationManager.SaveFile("topsecret", true);
			}

			// Only an id in the formation range reaches this, giving an index from 0 to 14.
			if (formIndex > -1)
			{
				FilesOperations.UnlockFormation(formIndex);
				EventManager.CallShowMessage(SentencesReader.instance.Translation(46, -1),
					SentencesReader.instance.Translation(199, -1));
				EventManager.CallLoadPanel(ShopMenuPanels.Strategy);
				SerializationManager.SaveFile("topsecret", true);
			}
		}
		else
		{
			// A failed purchase only shows a message with the product id and the false flag;
			// nothing is granted.
			EventManager.CallShowMessage("Product: " + productId, "Purchase succedded: " + success);
		}
	}
}
