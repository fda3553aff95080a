/*
 * Drives the shop's two dialogs: one for upgrading an owned team and one for buying a team.
 * EventManager selection events fill a dialog from the team indices they carry and the static
 * ShopData values, show it and hide the other, and OnEnable starts with both hidden. The strength,
 * time and accuracy toggle arrays are shared by both dialogs, so each Init method reassigns them
 * before drawing. The upgrade, max-upgrade, buy and close buttons then act on the indices stored
 * by the last Init call: they save team data, change coins through events, start an in-app
 * purchase or load the Teams panel.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class ShopMessages : MonoBehaviour
{
    [TextArea(1, 3), SerializeField]
    public string shopMessagesReadme = "Manager para todos los mensajes de los distintos paneles de Shop";

    [Header("Messages Groups")]
    public GameObject upgradeMessagesGroup;
    public GameObject purchaseMessagesGroup;
    public Button btnUpgradeClose;
    public Button btnPurchaseClose;

    [Header("Upgrade Images")]
    public Image teamImageLeft;

    public Image teamImageRight;

    [Header("Upgrade Elements")]
    public RectTransform strMainBar;

    public RectTransform timeMainBar;
    public RectTransform accMainBar;

    [Space]
    public RectTransform maxStrMainBar;

    public RectTransform maxTimeMainBar;
    public RectTransform maxAccMainBar;
    [Space]
    public Text upgradeText;
    public Button upgradeButton;

    [Space]
    public Text maxUpgradeText;
    public Button maxUpgradeButton;

    [Header("Purchase Team Element")]
    public Text buyTeamNameLabel;

    public Image buyTeamImage;
    public Text buyPriceLabel;
    public Image buyCoinIcon;
    public Button buyButton;
    [Space]
    public RectTransform buyStrMainBar;

    public RectTransform buyTimeMainBar;
    public RectTransform buyAccMainBar;

    [Header("Coins")]
    public Sprite scIcon;

    public Sprite hcIcon;

    [Header("Toggle States")]
    public Sprite onIcon;

    public Sprite offIcon;
    public Sprite upIcon;

    #region Private DATA

    /// <summary>
    /// Toggles for the three stat bars. These fields hold the upgrade dialog's bars or the purchase
    /// dialog's bars, depending on which Init method ran last. Each drawing loop indexes 0 to 9, so
    /// every bar needs at least ten active Toggle children.
    /// </summary>
    private Toggle[] strengthBar;
    private Toggle[] timeBar;
    private Toggle[] accuracyBar;

    /// <summary>
    /// Max-upgrade bars, read only in Awake and never swapped for other bars.
    /// </summary>
    private Toggle[] maxStrengthBar;
    private Toggle[] maxTimeBar;
    private Toggle[] maxAccuracyBar;

    /// <summary>
    /// Team save data, read again from disk at the start of UpgradeAction and PurchaseAction rather
    /// than kept between clicks.
    /// </summary>
    private TeamData td;
    private bool areStatsLoaded = false;
    private int upgradeHcPrice = 0;
    /// <summary>
    /// Team group set by UpdatePurchaseData. PurchaseAction reads its prices, so a purchase dialog
    /// must have been initialised before the buy button is used.
    /// </summary>
    private TeamsGroup tg;
    private int inAppTeamIndex;
    /// <summary>
    /// Indices of the team on show, written by both Init methods and used by every button action.
    /// </summary>
    private int tgIndex;
    private int tIndex;

    #endregion Private DATA

    #region Unity METHODS

    private void Awake()
    {
        // GetComponentsInChildren returns active toggles in hierarchy order, so child order
        // decides which toggle is which step of a bar.
        strengthBar = strMainBar.GetComponentsInChildren<Toggle>();
        timeBar = timeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = accMainBar.GetComponentsInChildren<Toggle>();

        maxStrengthBar = maxStrMainBar.GetComponentsInChildren<Toggle>();
        maxTimeBar = maxTimeMainBar.GetComponentsInChildren<Toggle>();
        maxAccuracyBar = maxAccMainBar.GetComponentsInChildren<Toggle>();
    }

    private void OnEnable()
    {
        // Both dialogs start hidden and only appear when a selection event calls their Init
        // method.
        purchaseMessagesGroup.SetActive(false);
        upgradeMessagesGroup.SetActive(false);

        // AddListener does not skip duplicates, so each listener added here is removed in
        // OnDisable; otherwise re-enabling the panel would make one click fire the action twice.
        btnUpgradeClose.onClick.AddListener(ClosePanel);
        btnPurchaseClose.onClick.AddListener(ClosePanel);

        upgradeButton.onClick.AddListener(UpgradeAction);
        maxUpgradeButton.onClick.AddListener(MaxUpgradeAction);
        buyButton.onClick.AddListener(PurchaseAction);

        // These static event subscriptions are undone in OnDisable, so a disabled panel does not
        // react to team selections.
        EventManager.OnTeamUpgradeSelected += InitUpgradeElements;
        EventManager.OnTeamPurchaseSelected += InitPurchaseElements;
    }

    private void OnDisable()
    {
        btnUpgradeClose.onClick.RemoveListener(ClosePanel);
        btnPurchaseClose.onClick.RemoveListener(ClosePanel);

        upgradeButton.onClick.RemoveListener(UpgradeAction);
        maxUpgradeButton.onClick.RemoveListener(MaxUpgradeAction);
        buyButton.onClick.RemoveListener(PurchaseAction);

        EventManager.OnTeamUpgradeSelected -= InitUpgradeElements;
        EventManager.OnTeamPurchaseSelected -= InitPurchaseElements;
    }

    #endregion Unity METHODS

    #region Upgrade Elements Manager

    private void InitUpgradeElements(int _tgIndex, int _tIndex)
    {
        tgIndex = _tgIndex;
        tIndex = _tIndex;

        // Recorded for a max upgrade bought from this dialog.
        GlobalConfiguration.teamGroupIndex = tgIndex;
        GlobalConfiguration.teamIndex = tIndex;

        // Reassigned because InitPurchaseElements points these shared fields at the purchase
        // dialog's bars.
        strengthBar = strMainBar.GetComponentsInChildren<Toggle>();
        timeBar = timeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = accMainBar.GetComponentsInChildren<Toggle>();

        // All six bars are cleared before UpdateBars repaints them, so no sprite from the
        // previously shown team is left behind.
        for (int a = 0; a < 10; a++)
        {
            strengthBar[a].graphic.GetComponent<Image>().sprite = offIcon;
            maxStrengthBar[a].graphic.GetComponent<Image>().sprite = offIcon;
            timeBar[a].graphic.GetComponent<Image>().sprite = offIcon;
            maxTimeBar[a].graphic.GetComponent<Image>().sprite = offIcon;
            accuracyBar[a].graphic.GetComponent<Image>().sprite = offIcon;
            maxAccuracyBar[a].graphic.GetComponent<Image>().sprite = offIcon;
        }

        teamImageLeft.sprite = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamShopImage;
        teamImageRight.sprite = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamShopImage;
        UpdateBars();

        upgradeMessagesGroup.SetActive(true);
        purchaseMessagesGroup.SetActive(false);
    }

    private void UpgradeAction()
    {
        Debug.Log("Upgrade Action");
        // Read again so the check uses the saved match count and upgrade counter.
        td = FilesOperations.ReadTeamData(tgIndex, tIndex);

        // One upgrade is earned per five matches, using integer division. With 12 matches and
        // lastUpgrade 2, 12 / 5 = 2 equals lastUpgrade, so #VAR becomes (2 + 1) * 5 - 12 = 3
        // matches still needed. If lastUpgrade is above the quotient, neither branch runs and the
        // click does nothing.
        if (td.lastUpgrade == td.matchsPlayed / 5)
        {
            Debug.Log("No hay mejoras disponibles");

            EventManager.CallShowMessage(
                SentencesReader.instance.Translation(116, -1),
                SentencesReader.instance.Translation(122, -1).Replace("#VAR",
                    ((td.matchsPlayed / 5 + 1) * 5 - td.matchsPlayed).ToString()));
        }
        else if (td.lastUpgrade < td.matchsPlayed / 5)
        {
            // The count is capped at 5 and only logged; one click spends exactly one upgrade. With
            // 17 matches and lastUpgrade 1, 17 / 5 - 1 = 2 upgrades are available.
            int upgradesAvailable = (td.matchsPlayed / 5) - td.lastUpgrade > 5 ? 5 : (td.matchsPlayed / 5) - td.lastUpgrade;

            Debug.Log("Tiene " + upgradesAvailable + " mejora(s) disponible(s).");

            // Advancing the evolution index moves the team to its next stat step, and lastUpgrade
            // records that one earned upgrade has been spent.
            td.currentStatsEvoIndex++;
            td.lastUpgrade++;

            // ShopData is updated and the team data saved before the coin change and the panel
            // switch are raised through events.
            ShopData.ModifyShopData(tgIndex, tIndex);
            FilesOperations.SaveTeamData(td, tgIndex, tIndex);
            EventManager.CallAddSoftCoins(ShopData.upgradeHcPrice * -1);
            EventManager.CallLoadPanel(ShopMenuPanels.Teams);
        }
    }

    private void MaxUpgradeAction()
    {
        Debug.Log("Max Upgrade Action");
        // Only starts the store purchase and returns; the dialog stays open and nothing here
        // handles the result.
        InAppPurchaseManager.instance.Purchase("maxupgrade_0");
    }

    /// <summary>
    /// Paints each bar in two passes from ShopData. First, steps below the floor of the current
    /// stat are on and the rest off. Then, from that floor upward, steps below the target's floor
    /// get the up sprite, where the target is nextStepStats for the normal bars and maxStats for
    /// the max bars. For example, strength 4.6 with a next step of 6.2 gives steps 0 to 3 on, 4 and
    /// 5 up and 6 to 9 off.
    /// </summary>
    private void UpdateBars()
    {
        for (int a = 0; a < 10; a++)
        {
            strengthBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.x) > a ? onIcon : offIcon;
            maxStrengthBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.x) > a ? onIcon : offIcon;
            timeBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.y) > a ? onIcon : offIcon;
            maxTimeBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.y) > a ? onIcon : offIcon;
            accuracyBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.z) > a ? onIcon : offIcon;
            maxAccuracyBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.z) > a ? onIcon : offIcon;
        }

        // Starting at the current floor keeps the steps already on; a stat of 10 or more skips the
        // loop.
        for (int a = Mathf.FloorToInt(ShopData.elementStats.x); a < 10; a++)
        {
            strengthBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.nextStepStats.x) > a ? upIcon : offIcon;
            maxStrengthBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.maxStats.x) > a ? upIcon : offIcon;
        }

        for (int a = Mathf.FloorToInt(ShopData.elementStats.y); a < 10; a++)
        {
            timeBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.nextStepStats.y) > a ? upIcon : offIcon;
            maxTimeBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.maxStats.y) > a ? upIcon : offIcon;
        }

        for (int a = Mathf.FloorToInt(ShopData.elementStats.z); a < 10; a++)
        {
            accuracyBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.nextStepStats.z) > a ? upIcon : offIcon;
            maxAccuracyBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.maxStats.z) > a ? upIcon : offIcon;
        }

        // N0 formats with group separators and no decimals, following the current culture.
        upgradeText.text = ShopData.upgradeHcPrice.ToString("N0");

        // The max upgrade's price is the store product's own price text, with a fixed fallback
        // when the product is not found.
        IAPProduct p = InAppPurchaseManager.instance.GetProductById("maxupgrade_0");
        maxUpgradeText.text = p != null ? p.Price : "Not available";
    }

    private void ClosePanel()
    {
        // Closing loads the Teams panel rather than only hiding the dialog groups.
        EventManager.CallLoadPanel(ShopMenuPanels.Teams);
    }

    private void InAppPurchaseFinished(bool isSuccess, string productId)
    {
        if (isSuccess)
        {
        }
    }

    #endregion Upgrade Elements Manager

    #region Purchase Elements Manager

    private void InitPurchaseElements(int _tgIndex, int _tIndex)
    {
        tgIndex = _tgIndex;
        tIndex = _tIndex;

        GlobalConfiguration.teamGroupIndex = tgIndex;
        GlobalConfiguration.teamIndex = tIndex;

        // The shared bar fields are pointed at the purchase dialog's three bars; the max bars are
        // not drawn in this dialog.
        strengthBar = buyStrMainBar.GetComponentsInChildren<Toggle>();
        timeBar = buyTimeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = buyAccMainBar.GetComponentsInChildren<Toggle>();

        for (int a = 0; a < 10; a++)
        {
            strengthBar[a].graphic.GetComponent<Image>().sprite = offIcon;
            timeBar[a].graphic.GetComponent<Image>().sprite = offIcon;
            accuracyBar[a].graphic.GetComponent<Image>().sprite = offIcon;
        }

        UpdatePurchaseData();

        purchaseMessagesGroup.SetActive(true);
        upgradeMessagesGroup.SetActive(false);
    }

    /// <summary>
    /// Shows the name, image and current stats, then the price. The group's teamShopPrice vector
    /// for this team holds soft coins in x, hard coins in y and a real-money amount in z, and the
    /// first positive component wins, so x 500 with y 20 shows 500 with the soft coin icon. When no
    /// component is positive, the price label and icon keep whatever the previous team left.
    /// </summary>
    private void UpdatePurchaseData()
    {
        int price = 0;
        float euroPrice = 0;

        buyTeamNameLabel.text = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamName;
        buyTeamImage.sprite = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamShopImage;

        for (int a = 0; a < 10; a++)
        {
            strengthBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.x) > a ? onIcon : offIcon;
            timeBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.y) > a ? onIcon : offIcon;
            accuracyBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.z) > a ? onIcon : offIcon;
        }

        // Kept in tg because PurchaseAction reads the prices from it instead of fetching the group
        // again.
        tg = TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex);

        if (tg.teamShopPrice[tIndex].x > 0)
        {
            price = Mathf.FloorToInt(tg.teamShopPrice[tIndex].x);
            buyCoinIcon.sprite = scIcon;
            buyPriceLabel.text = price.ToString("N0");
            buyCoinIcon.gameObject.SetActive(true);
        }
        else if (tg.teamShopPrice[tIndex].y > 0)
        {
            price = Mathf.FloorToInt(tg.teamShopPrice[tIndex].y);
            buyCoinIcon.sprite = hcIcon;
            buyPriceLabel.text = price.ToString("N0");
            buyCoinIcon.gameObject.SetActive(true);
        }
        else if (tg.teamShopPrice[tIndex].z > 0)
        {
            euroPrice = tg.teamShopPrice[tIndex].z;
            buyCoinIcon.gameObject.SetActive(false);
            // The real-money price is shown with two decimals and no coin icon.
            buyPriceLabel.text = euroPrice.ToString("N2");
        }
    }

    /// <summary>
    /// Charges for the team using the same x, y, z priority as UpdatePurchaseData. Coin purchases
    /// check the saved balance, mark the team purchased and deduct the price through an event, or
    /// show a message when the balance is short, and then load the Teams panel. A real-money price
    /// starts a store purchase instead and returns, leaving the dialog open.
    /// </summary>
    private void PurchaseAction()
    {
        SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();

        td = FilesOperations.ReadTeamData(tgIndex, tIndex);
        // A team with no save record gets a fresh TeamData written at once, so a default record
        // exists on disk before it is marked purchased.
        if (td == null)
        {
            td = new TeamData();
            FilesOperations.SaveTeamData(td, tgIndex, tIndex);
        }

        if (tg.teamShopPrice[tIndex].x > 0)
        {
            // The soft coin price is floored for both the comparison and the deduction, so a price
            // of 499.9 needs and costs 499.
            if (spd.playerSoftCoins >= Mathf.FloorToInt(tg.teamShopPrice[tIndex].x))
            {
                td.isPurchased = true;
                FilesOperations.SaveTeamData(td, tgIndex, tIndex);
                FilesOperations.SetTeamPurchased(tgIndex, tIndex);
                Debug.Log("Precio: " + Mathf.FloorToInt(tg.teamShopPrice[tIndex].x));
                EventManager.CallAddSoftCoins(Mathf.FloorToInt(tg.teamShopPrice[tIndex].x) * -1);
            }
            else
            {
                EventManager.CallShowMessage(
                    SentencesReader.instance.Translation(105, -1),
                    SentencesReader.instance.Translation(120, -1));
            }
        }
        else if (tg.teamShopPrice[tIndex].y > 0)
        {
            if (spd.playerHardCoins >= tg.teamShopPrice[tIndex].y)
            {
                td.isPurchased = true;
                ShopData.ModifyShopData(tgIndex, tIndex);
                FilesOperations.SetTeamPurchased(tgIndex, tIndex);
                // The deduction is sent as a negative amount to the add-coins event.
                EventManager.CallAddHardCoins(Mathf.FloorToInt(tg.teamShopPrice[tIndex].y) * -1);
            }
            else
            {
                EventManager.CallShowMessage(
                    SentencesReader.instance.Translation(106, -1),
                    SentencesReader.instance.Translation(121, -1));
            }
        }
        else if (tg.teamShopPrice[tIndex].z > 0)
        {
            // The team index is kept before the store purchase starts, and returning here skips
            // loading the Teams panel.
            inAppTeamIndex = tIndex;
            InAppPurchaseManager.instance.Purchase("championsteams_0");
            return;
        }

        // Reached after either coin branch, whether or not the player could pay, and also when no
        // price component is positive.
        EventManager.CallLoadPanel(ShopMenuPanels.Teams);
    }

    #endregion Purchase Elements Manager
}
