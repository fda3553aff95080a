/*
 * Tests how the shop scene opens and how its navigation works. A saved panel index picks the first
 * panel, and opening then clears that index. Without the startup objects the scene goes to the
 * logo scene instead. The nav buttons show one panel at a time and fire each help key once. Home
 * rebuilds the shop and Menu leaves it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopMenuTests : ShopTest
{
	[Theory]
	[InlineData(-1, "MainGroup")]
	[InlineData(0, "Gold")]
	[InlineData(1, "Money")]
	[InlineData(2, "MainGroup")]
	public void OpensOnTheSavedCoinsPanelOrTheMainOne(int gotoIndex, string panel)
	{
		// Only indexes 0 and 1 map to a coins panel (Gold and Money); -1 and 2 both fall back to
		// MainGroup.
		FilesOperations.SaveGotoPanelByIndex(gotoIndex);

		ShopScene.Open(true);

		Assert.Equal(panel, ActivePanels());
		// The Home button shows only when the shop opened on a panel other than MainGroup.
		Assert.Equal(panel != "MainGroup", Shows("Nav/Home"));
		// Opening uses up the saved index and resets it to -1, so a later open starts on
		// MainGroup.
		Assert.Equal(-1, FilesOperations.ReadGotoCoinsPanelByIndex());
		Assert.False(FilesOperations.ReadSavedCoachData().firstTimeShop);
	}

	[Fact]
	public void WithoutTheStartupObjectsLoadsTheLogoScene()
	{
		ShopScene.Open(false);

		Assert.Equal("2.0_KrakenLogo-c#", SceneManager.GetActiveScene().name);
		Assert.True(FilesOperations.ReadSavedCoachData().firstTimeShop);
	}

	[Fact]
	public void NavButtonsShowOnePanelAndTheHelpOnlyTheFirstTime()
	{
		string helps = "";
		// Appending each key with a separator checks both how many help events fire and in what
		// order.
		EventManager.OnShowHelp += key => helps += key + ";";
		ShopScene.Open(true);

		// Strategy is visited twice, but "Strategies;" is expected once, so the second visit shows
		// no help; the last click decides the active panel.
		Click("Nav/Strategy", "Nav/Gold", "Nav/Strategy");

		Assert.Equal("Strategy", ActivePanels());
		Assert.True(Node("Strategy").GetComponent<CanvasGroup>().interactable);
		Assert.False(Node("Gold").GetComponent<CanvasGroup>().interactable);
		Assert.Equal("Strategies;", helps);
		Assert.False(FilesOperations.ReadSavedCoachData().firstTimeShopStrategies);

		// Teams opens LeaguesGroup, which clears firstTimeShopLeagues; firstTimeShopTeams stays
		// true until a team is bought.
		Click("Nav/Teams");

		Assert.Equal("LeaguesGroup", ActivePanels());
		Assert.False(FilesOperations.ReadSavedCoachData().firstTimeShopLeagues);
		Assert.True(FilesOperations.ReadSavedCoachData().firstTimeShopTeams);
	}

	[Fact]
	public void HomeReloadsTheShopAndMenuLeavesIt()
	{
		ShopScene.Open(true);
		Click("Nav/Money");
		GameObject first = ShopScene.root;

		Click("Nav/Home");

		// A different root object proves that Home built a new shop rather than only switching
		// panels.
		Assert.NotSame(first, ShopScene.root);
		Assert.Equal("MainGroup", ActivePanels());
		Assert.False(Shows("Nav/Home"));

		Click("Top/Menu");

		Assert.Equal("2.0_Menu-c#", SceneManager.GetActiveScene().name);
		// Once the menu scene is active, ShopScene.Click reports failure.
		Assert.False(ShopScene.Click("Nav/Money"));
	}
}
