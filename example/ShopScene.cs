// The engine's part for the shop: makes the startup objects, builds the shop scene in code as its
// scene file would, runs its frames and clicks the buttons whose paths a player types.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class ShopScene
{
	/// <summary>
	/// Build builds only a loaded scene of this name.
	/// </summary>
	public const string Name = "2.0_Shop-c#";
	/// <summary>
	/// Made by Build on each shop load; Click, Print, PathOf and Node all start from it, so they
	/// need Open to have run first.
	/// </summary>
	public static GameObject root;

	/// <summary>
	/// One sprite of each kind, shared by every team card and the messages component.
	/// </summary>
	static readonly Sprite on = new Sprite { name = "on" }, off = new Sprite { name = "off" }, up = new Sprite { name = "up" };
	static readonly Sprite sc = new Sprite { name = "sc" }, hc = new Sprite { name = "hc" };

	/// <summary>
	/// Each input line is taken as a button path below root and clicked if active, and the active
	/// texts are reprinted after every line until input ends.
	/// </summary>
	public static void Main()
	{
		EventManager.OnShowMessage += (title, text) => Console.WriteLine("Message: " + title + " / " + text);
		SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene: " + scene.name);
		Open(true);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Click(line))
			{
				Console.WriteLine(line + " is not an active button");
			}
			Print();
		}
	}

	/// <summary>
	/// Makes the startup objects when asked, as the startup scene does, then loads the shop.
	/// </summary>
	public static void Open(bool startup)
	{
		// The startup objects wake as they are added; Run then lets them reach Start and finish
		// any coroutine before the shop is loaded.
		if (startup)
		{
			new GameObject("Adman").AddComponent<Adman>();
			new GameObject("InAppPurchaseManager").AddComponent<InAppPurchaseManager>();
			new GameObject("SentencesReader").AddComponent<SentencesReader>();
			new GameObject("ShopCoinsManager").AddComponent<ShopCoinsManager>();
			Run();
		}
		// Removing first keeps Build subscribed once across repeated Opens; twice would build two
		// shop roots per load.
		SceneManager.sceneLoaded -= Build;
		SceneManager.sceneLoaded += Build;
		SceneManager.LoadScene(Name);
		// The load happens only in the next frame, so root exists only after this Run.
		Run();
	}

	/// <summary>
	/// Resolves a path such as Nav/Gold below root; a missing object, one without a Button, or a
	/// button disabled or under an inactive object gives false and clicks nothing. Otherwise the
	/// listeners run, an exception among them is logged, not thrown, and frames run until nothing
	/// is pending.
	/// </summary>
	public static bool Click(string path)
	{
		Button button = root.transform.Find(path)?.GetComponent<Button>();
		if (button == null || !button.isActiveAndEnabled)
		{
			return false;
		}
		Engine.Run(button.onClick.Invoke);
		Run();
		return true;
	}

	/// <summary>
	/// Always runs at least one frame, so each call sends Update once, then goes on while a
	/// coroutine lives or a scene load waits.
	/// </summary>
	static void Run()
	{
		do
		{
			Engine.Frame();
		}
		while (Engine.pending);
	}

	/// <summary>
	/// Each active text prints as path and value, line breaks shown as " | ": the title prints as
	/// MainGroup/Title: Shop.
	/// </summary>
	static void Print()
	{
		foreach (Text text in root.GetComponentsInChildren<Text>().Where(t => t.isActiveAndEnabled))
		{
			Console.WriteLine(PathOf(text.transform) + ": " + text.text.Replace("\n", " | "));
		}
	}

	static string PathOf(Transform t)
	{
		// Recursion stops at a direct child of root, so root's own name is left out.
		return t.parent == root.transform ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// The objects below the root along path, made where missing.
	/// </summary>
	static GameObject Node(string path)
	{
		Transform node = root.transform;
		// Calls sharing a prefix share objects: Teams/0/Sell and then Teams/0/Sell/Price put Price
		// under that same Sell, which is why sellGroup and sellBtn end up on one object.
		foreach (string part in path.Split('/'))
		{
			Transform child = node.Find(part);
			if (child == null)
			{
				child = new GameObject(part).transform;
				child.SetParent(node);
			}
			node = child;
		}
		return node.gameObject;
	}

	/// <summary>
	/// Each call adds a new component; a script added below the inactive root does not wake yet.
	/// </summary>
	static T Add<T>(string path) where T : Component, new()
	{
		return Node(path).AddComponent<T>();
	}

	static Text Label(string path, string text = "")
	{
		Text label = Add<Text>(path);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Ten toggles named 0 to 9, each with an Image as graphic; the cast holds since every object's
	/// transform is made as a RectTransform.
	/// </summary>
	static RectTransform Bar(string path)
	{
		for (int i = 0; i < 10; i++)
		{
			Toggle toggle = Add<Toggle>(path + "/" + i);
			toggle.graphic = toggle.gameObject.AddComponent<Image>();
		}
		return (RectTransform)Node(path).transform;
	}

	// Fields are wired while the root is inactive; activating it wakes the scene, as a load does.
	static void Build(Scene scene, LoadSceneMode mode)
	{
		if (scene.name != Name)
		{
			return;
		}
		root = new GameObject("Shop");
		root.SetActive(false);

		ShopMenuManager menu = root.AddComponent<ShopMenuManager>();
		ShopMessages messages = root.AddComponent<ShopMessages>();
		menu.btnMenu = Add<Button>("Top/Menu");
		menu.btnFreeSoftCoins = Add<Button>("Top/FreeSoftCoins");
		menu.btnHome = Add<Button>("Nav/Home");
		menu.btnGoTeams = Add<Button>("Nav/Teams");
		menu.btnGoStrategy = Add<Button>("Nav/Strategy");
		menu.btnGoGold = Add<Button>("Nav/Gold");
		menu.btnGoMoney = Add<Button>("Nav/Money");
		// One group per panel name in enum value order, so the index matches the enum: Gold is 3,
		// at path Gold, where its packs are built below.
		menu.mainGroups = Enum.GetNames<ShopMenuPanels>().Select(p => Add<CanvasGroup>(p)).ToList();
		Label("MainGroup/Title", "Shop");

		// Ordinal name order, as TeamsGroupsManager also loads them, so league i here is group
		// index i there.
		TeamsGroup[] groups = Resources.LoadAll<TeamsGroup>("TeamsGroups");
		LeaguesGroupManager leagues = Add<LeaguesGroupManager>("LeaguesGroup");
		leagues.elementsContainer = (RectTransform)Node("LeaguesGroup").transform;
		leagues.teamsGroups = Node("Teams");
		// LeagueElement parses its object's name, here i, as its league and needs the Button on
		// the same object.
		for (int i = 0; i < groups.Length; i++)
		{
			Add<Button>("LeaguesGroup/" + i);
			Add<LeagueElement>("LeaguesGroup/" + i);
			Label("LeaguesGroup/" + i + "/Name", groups[i].name);
		}

		// One card per team of the largest league: leagues of 4 and 6 teams give Teams/0 to
		// Teams/5.
		for (int i = 0; i < groups.Max(g => g.teams.Count); i++)
		{
			string card = "Teams/" + i;
			TeamElement team = Add<TeamElement>(card);
			team.elementTitle = Label(card + "/Title");
			team.elementImage = Add<Image>(card + "/Image");
			team.strMainBar = Bar(card + "/Strength");
			team.timeMainBar = Bar(card + "/Time");
			team.accMainBar = Bar(card + "/Accuracy");
			team.sellGroup = Node(card + "/Sell");
			team.sellBtn = Add<Button>(card + "/Sell");
			team.priceLabel = Label(card + "/Sell/Price");
			team.coinImage = Add<Image>(card + "/Sell/Coin");
			team.improveGroup = Node(card + "/Upgrade");
			team.improveLabel = Label(card + "/Upgrade/Text");
			team.improveBtn = Add<Button>(card + "/Upgrade/Improve");
			team.onIcon = on;
			team.offIcon = off;
			team.upIcon = up;
			team.scSprite = sc;
			team.hcSprite = hc;
		}

		messages.upgradeMessagesGroup = Node("Messages/Upgrade");
		messages.btnUpgradeClose = Add<Button>("Messages/Upgrade/Close");
		messages.teamImageLeft = Add<Image>("Messages/Upgrade/ImageLeft");
		messages.teamImageRight = Add<Image>("Messages/Upgrade/ImageRight");
		messages.strMainBar = Bar("Messages/Upgrade/Strength");
		messages.timeMainBar = Bar("Messages/Upgrade/Time");
		messages.accMainBar = Bar("Messages/Upgrade/Accuracy");
		messages.maxStrMainBar = Bar("Messages/Upgrade/MaxStrength");
		messages.maxTimeMainBar = Bar("Messages/Upgrade/MaxTime");
		messages.maxAccMainBar = Bar("Messages/Upgrade/MaxAccuracy");
		messages.upgradeButton = Add<Button>("Messages/Upgrade/Upgrade");
		messages.upgradeText = Label("Messages/Upgrade/Upgrade/Price");
		messages.maxUpgradeButton = Add<Button>("Messages/Upgrade/MaxUpgrade");
		messages.maxUpgradeText = Label("Messages/Upgrade/MaxUpgrade/Price");
		messages.purchaseMessagesGroup = Node("Messages/Buy");
		messages.btnPurchaseClose = Add<Button>("Messages/Buy/Close");
		messages.buyTeamNameLabel = Label("Messages/Buy/Name");
		messages.buyTeamImage = Add<Image>("Messages/Buy/Image");
		messages.buyStrMainBar = Bar("Messages/Buy/Strength");
		messages.buyTimeMainBar = Bar("Messages/Buy/Time");
		messages.buyAccMainBar = Bar("Messages/Buy/Accuracy");
		messages.buyButton = Add<Button>("Messages/Buy/Buy");
		messages.buyPriceLabel = Label("Messages/Buy/Buy/Price");
		messages.buyCoinIcon = Add<Image>("Messages/Buy/Buy/Coin");
		messages.scIcon = sc;
		messages.hcIcon = hc;
		messages.onIcon = on;
		messages.offIcon = off;
		messages.upIcon = up;

		// Packs Gold/softcoins_0 to 5, Money/hardcoins_0 to 5 and Strategy/formation_0 to 14; id,
		// element and button share one object.
		foreach ((string panel, string product, int count) in new[] { ("Gold", "softcoins_", 6), ("Money", "hardcoins_", 6), ("Strategy", "formation_", 15) })
		{
			for (int i = 0; i < count; i++)
			{
				string path = panel + "/" + product + i;
				ShopCoinsElement pack = Add<ShopCoinsElement>(path);
				pack.theElementId = product + i;
				pack.btnPurchase = Add<Button>(path);
				pack.offerBand = Node(path + "/Band");
				pack.offerAlert = Node(path + "/Alert");
				pack.offerAlertLabel = Label(path + "/Alert/Label");
				pack.productAmount = Label(path + "/Amount", product + i);
				pack.productPrice = Label(path + "/Price");
			}
		}

		// Home and every group after MainGroup, index 0, are switched off first, so activation
		// wakes the shop on its main panel.
		menu.btnHome.gameObject.SetActive(false);
		foreach (CanvasGroup group in menu.mainGroups.Skip(1))
		{
			group.gameObject.SetActive(false);
		}
		root.SetActive(true);
	}
}
