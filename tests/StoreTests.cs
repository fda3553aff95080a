/*
 * Tests the store panels. It checks how coin packs show amount, price and Popular or Best offer
 * bands chosen by saved files. A pack or formation is credited only when the store approves the
 * purchase, and the coin change events report each credit.
 */
using EasyMobile;
using Xunit;

public class StoreTests : ShopTest
{
	[Fact]
	public void PacksShowPriceAmountAndOffersAndAskTheStore()
	{
		// softcoins_2 is named by both ScBestOffer and HcPopular; the label it ends up showing is
		// "Best offer".
		SerializationManager.SaveFile("ScPopular", "softcoins_1");
		SerializationManager.SaveFile("ScBestOffer", "softcoins_2");
		SerializationManager.SaveFile("HcPopular", "softcoins_2");
		SerializationManager.SaveFile("HcBestOffer", "hardcoins_5");
		ShopScene.Open(true);

		Click("Nav/Gold");

		// Amounts use a comma as thousands separator; prices use a comma as decimal mark and a
		// euro sign.
		Assert.Equal(("5,000", "0,99 €"), (TextOf("Gold/softcoins_0/Amount"), TextOf("Gold/softcoins_0/Price")));
		// softcoins_0 is not named in any saved file, so it gets no band.
		Assert.False(Shows("Gold/softcoins_0/Band"));
		Assert.True(Shows("Gold/softcoins_1/Band"));
		Assert.Equal("Popular", TextOf("Gold/softcoins_1/Alert/Label"));
		Assert.Equal("Best offer", TextOf("Gold/softcoins_2/Alert/Label"));

		Click("Nav/Money");

		Assert.Equal("500", TextOf("Money/hardcoins_5/Amount"));
		Assert.Equal("Best offer", TextOf("Money/hardcoins_5/Alert/Label"));

		// The store is unapproved here, so the formation click reports a failed purchase and
		// writes no Formation_3 file.
		Click("Nav/Strategy", "Strategy/formation_3");

		Assert.Equal("formation_3", TextOf("Strategy/formation_3/Amount"));
		Assert.Equal("Product: formation_3 / Purchase succedded: False", Assert.Single(messages));
		Assert.Null(SerializationManager.ReadFileString("Formation_3", null));
	}

	[Fact]
	public void PaidPacksAreCreditedAndUnpaidOnesAreNot()
	{
		int changes = 0;
		// Soft changes add 1 and hard changes add 10, so a total of 11 means exactly one change of
		// each kind.
		EventManager.OnSoftCoinsValueChanges += () => changes++;
		EventManager.OnHardCoinsValueChanges += () => changes += 10;
		ShopScene.Open(true);
		Click("Nav/Gold", "Gold/softcoins_3");

		// The unapproved first attempt credits nothing and writes no topsecret file.
		Assert.Equal(0, FilesOperations.ReadSavedPlayerData().addedPlayerSoftCoins);
		Assert.Null(SerializationManager.ReadFileString("topsecret", null));

		InAppPurchasing.approved = true;
		// After approval, softcoins_3 credits 50000 soft coins and hardcoins_4 credits 150 hard
		// coins.
		Click("Gold/softcoins_3", "Nav/Money", "Money/hardcoins_4");

		SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();
		Assert.Equal((50000, 150), (spd.addedPlayerSoftCoins, spd.addedPlayerHardCoins));
		Assert.Equal(11, changes);
		// The thank-you message for the coin packs is the third message collected.
		Assert.Equal("Purchase completed / Thank you for your purchase!", messages[2]);
		Assert.Equal("true", SerializationManager.ReadFileString("topsecret", null));
	}

	[Fact]
	public void APaidFormationIsUnlockedAndStrategyShows()
	{
		InAppPurchasing.approved = true;
		ShopScene.Open(true);
		Click("Nav/Strategy", "Strategy/formation_7");

		Assert.Equal("true", SerializationManager.ReadFileString("Formation_7", null));
		Assert.Equal("Thank you for your purchase! / New formation unlocked!", Assert.Single(messages));
		Assert.Equal("Strategy", ActivePanels());
		// A formation purchase unlocks the formation, adds no coins and leaves the Strategy panel
		// open.
		Assert.Equal(0, FilesOperations.ReadSavedPlayerData().addedPlayerSoftCoins);
	}
}
