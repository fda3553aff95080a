/*
 * Static events let the shop's parts signal one another without holding references; each Call
 * method raises its event only when a handler is subscribed, so with none it does nothing. The two
 * coin adders also persist: each reads the saved player data, changes one balance, saves it and
 * only then raises the change event, so a handler that rereads the data sees the new value.
 */
using System;

/// <summary>
/// The shop's events; each Call method raises its event.
/// </summary>
public static class EventManager
{
	public static event Action<int> OnLeagueSelected;
	public static event Action<ShopMenuPanels> OnLoadPanel;
	public static event Action<int, int> OnTeamUpgradeSelected;
	public static event Action<int, int> OnTeamPurchaseSelected;
	/// <summary>
	/// ShopScene prints each message raised here to the console.
	/// </summary>
	public static event Action<string, string> OnShowMessage;
	public static event Action OnShowLoading;
	public static event Action OnHideLoading;
	public static event Action<string> OnShowHelp;
	public static event Action OnSoftCoinsValueChanges;
	public static event Action OnHardCoinsValueChanges;

	public static void CallLeagueSelected(int leIdx)
	{
		OnLeagueSelected?.Invoke(leIdx);
	}

	public static void CallLoadPanel(ShopMenuPanels panel)
	{
		OnLoadPanel?.Invoke(panel);
	}

	public static void CallTeamUpgradeSelected(int tgIndex, int tIndex)
	{
		OnTeamUpgradeSelected?.Invoke(tgIndex, tIndex);
	}

	public static void CallTeamPurchaseSelected(int tgIndex, int tIndex)
	{
		OnTeamPurchaseSelected?.Invoke(tgIndex, tIndex);
	}

	public static void CallShowMessage(string title, string text)
	{
		OnShowMessage?.Invoke(title, text);
	}

	public static void CallShowLoading()
	{
		OnShowLoading?.Invoke();
	}

	public static void CallHideLoading()
	{
		OnHideLoading?.Invoke();
	}

	public static void CallShowHelp(string key)
	{
		OnShowHelp?.Invoke(key);
	}

	public static void CallSoftCoinsValueChanges()
	{
		OnSoftCoinsValueChanges?.Invoke();
	}

	public static void CallHardCoinsValueChanges()
	{
		OnHardCoinsValueChanges?.Invoke();
	}

	/// <summary>
	/// Changes the saved soft coins by amount; a negative amount charges them.
	/// </summary>
	public static void CallAddSoftCoins(int amount)
	{
		SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();
		spd.playerSoftCoins += amount;
		FilesOperations.SavePlayerData(spd);
		CallSoftCoinsValueChanges();
	}

	/// <summary>
	/// Works as CallAddSoftCoins does, for hard coins: with 20 saved, an amount of -5 saves 15,
	/// then OnHardCoinsValueChanges fires.
	/// </summary>
	public static void CallAddHardCoins(int amount)
	{
		SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();
		spd.playerHardCoins += amount;
		FilesOperations.SavePlayerData(spd);
		CallHardCoinsValueChanges();
	}
}
