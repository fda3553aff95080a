/*
 * Tests the team cards of each league and the buy and upgrade dialogs. Cards show a price in soft
 * coins, hard coins or money, or, once a team is bought, its match progress and strength. Upgrades
 * need earned matches and cost coins. A max upgrade is charged by the store and goes to the team
 * of the open dialog. The tests read their results from the saved team and player data.
 */
using EasyMobile;
using Xunit;

public class TeamsTests : ShopTest
{
	/// <summary>
	/// Opens the shop, then the Teams nav and the league button whose node name is the league
	/// number.
	/// </summary>
	static void OpenLeague(int league)
	{
		ShopScene.Open(true);
		Click("Nav/Teams", "LeaguesGroup/" + league);
	}

	[Fact]
	public void EachLeagueShowsItsOwnTeams()
	{
		OpenLeague(0);

		Assert.Equal("Northport FC", TextOf("Teams/0/Title"));
		Assert.Equal("Kings Rovers", TextOf("Teams/3/Title"));
		// The card shows the very sprite object the team data holds.
		Assert.Same(TeamsManager.GetTeamByIndex(0, 3).teamShopImage, Node("Teams/3/Image").GetComponent<UnityEngine.UI.Image>().sprite);

		// Choosing another league refills the same cards; in league 1, card 3 is hidden.
		Click("Nav/Teams", "LeaguesGroup/1");

		Assert.Equal("Southgate City", TextOf("Teams/0/Title"));
		Assert.False(Shows("Teams/3"));
	}

	[Fact]
	public void CardsShowPricesOrUpgradesAndAreRedrawnAfterAPaidPurchase()
	{
		// Team 1 of league 0 is saved as bought, with one upgrade step taken and 7 matches played.
		FilesOperations.SaveTeamData(new TeamData { isPurchased = true, currentStatsEvoIndex = 1, matchsPlayed = 7 }, 0, 1);

		OpenLeague(0);

		// The coin sprite tells the currency: "sc" for team 0 (5,000), "hc" for team 2 (20); team
		// 3 has a money price and no coin icon.
		Assert.Equal("5,000", TextOf("Teams/0/Sell/Price"));
		Assert.Equal("sc", SpriteOf("Teams/0/Sell/Coin"));
		Assert.Equal("20", TextOf("Teams/2/Sell/Price"));
		Assert.Equal("hc", SpriteOf("Teams/2/Sell/Coin"));
		Assert.Equal("2,99 €", TextOf("Teams/3/Sell/Price"));
		Assert.False(Shows("Teams/3/Sell/Coin"));
		// A bought team hides its Sell button and shows upgrade progress instead.
		Assert.False(Shows("Teams/1/Sell"));
		Assert.Equal("Matches played: 7/10\nUpgrades available: 1", TextOf("Teams/1/Upgrade/Text"));
		// Base strength 2, the first step adds 2 and the next one 1.
		Assert.Equal(new[] { "on", "up", "off" }, new[] { SpriteOf("Teams/1/Strength/3"), SpriteOf("Teams/1/Strength/4"), SpriteOf("Teams/1/Strength/5") });

		// The saved data changes to step 4 without reopening the shop; the paid coin pack that
		// follows redraws the cards from disk.
		FilesOperations.SaveTeamData(new TeamData { isPurchased = true, currentStatsEvoIndex = 4 }, 0, 1);
		InAppPurchasing.approved = true;
		InAppPurchaseManager.instance.Purchase("softcoins_0");

		// At step 4 the card says "Fully upgraded" and hides Improve, and strength fills through
		// star 6.
		Assert.Equal("Fully upgraded", TextOf("Teams/1/Upgrade/Text"));
		Assert.False(Shows("Teams/1/Upgrade/Improve"));
		Assert.Equal("on", SpriteOf("Teams/1/Strength/6"));
		Assert.Equal("off", SpriteOf("Teams/1/Strength/7"));
	}

	[Fact]
	public void UpgradeNeedsAnEarnedUpgradeAndChargesItsPrice()
	{
		// Team 0 has 12 matches and one upgrade taken, which leaves one upgrade available.
		FilesOperations.SaveTeamData(new TeamData { isPurchased = true, currentStatsEvoIndex = 1, matchsPlayed = 12, lastUpgrade = 1 }, 0, 0);
		FilesOperations.SavePlayerData(new SavedPlayerData { playerSoftCoins = 10000 });
		OpenLeague(0);

		// Improve opens the upgrade dialog in the Messages panel, priced 2,500 coins for one step
		// or 1,99 € for the max upgrade.
		Click("Teams/0/Upgrade/Improve");

		Assert.Equal("Messages", ActivePanels());
		Assert.Equal("2,500", TextOf("Messages/Upgrade/Upgrade/Price"));
		Assert.Equal("1,99 €", TextOf("Messages/Upgrade/MaxUpgrade/Price"));
		// Strength: 3 base + 2 now, + 1 next, 3 + 5 at most.
		Assert.Equal(new[] { "on", "up", "off" }, new[] { SpriteOf("Messages/Upgrade/Strength/4"), SpriteOf("Messages/Upgrade/Strength/5"), SpriteOf("Messages/Upgrade/Strength/6") });
		Assert.Equal(new[] { "up", "off" }, new[] { SpriteOf("Messages/Upgrade/MaxStrength/7"), SpriteOf("Messages/Upgrade/MaxStrength/8") });

		Click("Messages/Upgrade/Upgrade");

		TeamData td = FilesOperations.ReadTeamData(0, 0);
		// One step moves both the stats step and lastUpgrade from 1 to 2.
		Assert.Equal((2, 2), (td.currentStatsEvoIndex, td.lastUpgrade));
		// 10000 coins - 2500 for the step = 7500 left.
		Assert.Equal(7500, FilesOperations.ReadSavedPlayerData().playerSoftCoins);
		Assert.Equal("Teams", ActivePanels());

		// A second step is refused with a message, and neither the step nor the coins change.
		Click("Teams/0/Upgrade/Improve", "Messages/Upgrade/Upgrade");

		Assert.Equal("No upgrade available / Play 3 more matches to earn the next upgrade.", Assert.Single(messages));
		Assert.Equal(2, FilesOperations.ReadTeamData(0, 0).currentStatsEvoIndex);
		Assert.Equal(7500, FilesOperations.ReadSavedPlayerData().playerSoftCoins);

		// Close returns to the Teams panel.
		Click("Messages/Upgrade/Close");

		Assert.Equal("Teams", ActivePanels());
	}

	[Fact]
	public void MaxUpgradeGoesToTheTeamOfTheUpgradeDialog()
	{
		FilesOperations.SaveTeamData(new TeamData { isPurchased = true }, 0, 0);
		OpenLeague(0);
		// Team 1's buy dialog is opened and closed before team 0's upgrade dialog, so the max
		// upgrade must target the team of the last dialog; unpaid, it leaves step 0.
		Click("Teams/1/Sell", "Messages/Buy/Close", "Teams/0/Upgrade/Improve", "Messages/Upgrade/MaxUpgrade");

		Assert.Equal(0, FilesOperations.ReadTeamData(0, 0).currentStatsEvoIndex);

		InAppPurchasing.approved = true;
		Click("Messages/Upgrade/MaxUpgrade");

		// Once paid, team 0 jumps to step 4 and team 1 gets no saved data at all.
		Assert.Equal(4, FilesOperations.ReadTeamData(0, 0).currentStatsEvoIndex);
		Assert.Null(FilesOperations.ReadTeamData(0, 1));

		// A maxupgrade_0 purchase that completes outside the dialog goes to the team in
		// GlobalConfiguration.teamIndex, here team 2 of league 0.
		GlobalConfiguration.teamIndex = 2;
		InAppPurchaseManager.instance.Purchase("maxupgrade_0");

		Assert.Equal(4, FilesOperations.ReadTeamData(0, 2).currentStatsEvoIndex);
	}

	[Fact]
	public void BuyWithCoinsNeedsEnoughOfThem()
	{
		FilesOperations.SavePlayerData(new SavedPlayerData { playerSoftCoins = 6000, playerHardCoins = 19 });
		OpenLeague(0);

		Click("Teams/0/Sell");

		Assert.Equal("Northport FC", TextOf("Messages/Buy/Name"));
		Assert.Equal("5,000", TextOf("Messages/Buy/Buy/Price"));
		Assert.Equal("sc", SpriteOf("Messages/Buy/Buy/Coin"));

		// 6000 - 5000 = 1000 soft coins left; buying a team also clears firstTimeShopTeams.
		Click("Messages/Buy/Buy");

		Assert.True(FilesOperations.ReadTeamData(0, 0).isPurchased);
		Assert.Equal(1000, FilesOperations.ReadSavedPlayerData().playerSoftCoins);
		Assert.Equal("Teams", ActivePanels());
		Assert.False(FilesOperations.ReadSavedCoachData().firstTimeShopTeams);
		Assert.True(Shows("Teams/0/Upgrade/Text"));

		// With 1000 soft and 19 hard coins, team 1 is refused for soft coins and team 2 (20 hard)
		// for hard coins, in that order, and no coins are taken.
		Click("Teams/1/Sell", "Messages/Buy/Buy", "Teams/2/Sell", "Messages/Buy/Buy");

		Assert.Equal(new[] { "Not enough coins / You need more coins to buy this team.", "Not enough hard coins / You need more hard coins to buy this team." }, messages);
		Assert.False(FilesOperations.ReadTeamData(0, 1).isPurchased);
		Assert.False(FilesOperations.ReadTeamData(0, 2).isPurchased);
		Assert.Equal((1000, 19), (FilesOperations.ReadSavedPlayerData().playerSoftCoins, FilesOperations.ReadSavedPlayerData().playerHardCoins));

		// The new player data resets soft coins to 0 and sets hard coins to 25; buying team 2
		// leaves 25 - 20 = 5.
		FilesOperations.SavePlayerData(new SavedPlayerData { playerHardCoins = 25 });
		Click("Teams/2/Sell", "Messages/Buy/Buy");

		Assert.True(FilesOperations.ReadTeamData(0, 2).isPurchased);
		Assert.Equal(5, FilesOperations.ReadSavedPlayerData().playerHardCoins);
	}

	[Fact]
	public void ARealMoneyTeamIsOwnedOnlyWhenTheStorePays()
	{
		OpenLeague(1);
		Click("Teams/2/Sell");

		// The buy dialog shows the money price as "2.99", not in the card's "2,99 €" form.
		Assert.Equal("2.99", TextOf("Messages/Buy/Buy/Price"));

		Click("Messages/Buy/Buy");

		// This team's product is championsteams_0; while unapproved, the team stays unbought.
		Assert.Equal("Product: championsteams_0 / Purchase succedded: False", Assert.Single(messages));
		Assert.False(FilesOperations.ReadTeamData(1, 2).isPurchased);

		InAppPurchasing.approved = true;
		// The dialog stays open after the failure, so the same button is clicked again once the
		// store approves.
		Click("Messages/Buy/Buy");

		Assert.True(FilesOperations.ReadTeamData(1, 2).isPurchased);
		Assert.Equal("Teams", ActivePanels());
	}
}
