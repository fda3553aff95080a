/*
 * Fills one card in the shop's team list and passes clicks on it to the shop dialogs. Each time
 * the card is enabled, and again after any successful in-app purchase, it reads the selected team
 * group from PlayerPrefs, the team at its own index in that group, and the saved team data. It
 * then shows either a price to buy or the upgrade progress. Its buy and upgrade buttons give the
 * group and team indices to ShopData and then raise the matching EventManager event.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class TeamElement : MonoBehaviour
{
    [TextArea(2,2), SerializeField]
    public string myNote = "ATENCIÓN: El nombre de este objeto debe coincidir con\nel índice que tienen los equipos en los scriptables (Resources/TeamsGroups).";

    #region General Elements
    [Space]
    [Header("Main Elements")]
    public Text elementTitle;
    public Image elementImage;

    [Space]
    public RectTransform strMainBar;
    public RectTransform timeMainBar;
    public RectTransform accMainBar;

    [Header("Sell Group")]
    public GameObject sellGroup;
    public Text priceLabel;
    public Button sellBtn;
    public Image coinImage;
    public Sprite hcSprite;
    public Sprite scSprite;

    [Header("Upgrades Group")]
    public GameObject improveGroup;
    public Sprite nextStepCheck;
    public Text improveLabel;
    public Button improveBtn;
    #endregion

    [Header("Toggle States")]
    public Sprite onIcon;
    public Sprite offIcon;
    public Sprite upIcon;

    #region Data Elements
    /// <summary>
    /// teamId is parsed from the object name once in Awake, while tgIndex is reloaded from
    /// PlayerPrefs on each init.
    /// </summary>
    private int tgIndex, teamId;
    private Toggle[] strengthBar, timeBar, accuracyBar;
    private bool areStatsLoaded = false;
    private bool isPurchased;
    private TeamsGroup tg;
    private Team t;
    private TeamData td;
    private SavedPlayerData spd;
    private Vector3 elementStats = Vector3.zero;
    private Vector3 currentStats = Vector3.zero;
    private Vector3 nextStepsStats = Vector3.zero;
    #endregion

    private void Awake()
    {
        // A name such as 3 gives team 3; a name that is not a number leaves teamId at 0, so the
        // card shows the group's first team.
        int.TryParse(this.name, out teamId);

        strengthBar = strMainBar.GetComponentsInChildren<Toggle>();
        timeBar = timeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = accMainBar.GetComponentsInChildren<Toggle>();

        if (strengthBar == null || timeBar == null || accuracyBar == null)
        {
            Debug.LogWarning("(TeamElement.cs) -> Barras de stats de equipo incompletas o nulas");
            return;
        }
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so a successful store purchase redraws the card; removed
        // again in OnDisable.
        InAppPurchaseManager.OnFinishedPurchase += PurchaseEnded;
        improveBtn.onClick.AddListener(LaunchTeamUpgrade);
        sellBtn.onClick.AddListener(PurchaseTeam);
        TeamElementInit();
    }

    /// <summary>
    /// Any successful product refreshes the card, whatever its id.
    /// </summary>
    private void PurchaseEnded(bool isSuccess, string productId)
    {
        if (isSuccess)
        {
            TeamElementInit();
        }
    }

    private void OnDisable()
    {
        InAppPurchaseManager.OnFinishedPurchase -= PurchaseEnded;
        improveBtn.onClick.RemoveListener(LaunchTeamUpgrade);
        sellBtn.onClick.RemoveListener(PurchaseTeam);
    }


    #region Main Methods
    private void TeamElementInit()
    {
        // -1 is the default when no group has been stored, and in that case the card is left
        // unchanged.
        tgIndex = PlayerPrefs.GetInt("ShopTeamsGroupSelected", -1);
        if (tgIndex < 0)
        {
            return;
        }

        tg = TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex);

        // Groups with fewer teams than there are cards hide the extra cards. SetActive(false)
        // calls OnDisable, which removes the subscriptions, and disabling the component keeps
        // OnEnable from running if the object is activated again.
        if (this.teamId >= tg.teams.Count)
        {
            this.gameObject.SetActive(false);
            this.enabled = false;
            return;
        }

        t = TeamsManager.GetTeamByIndex(tgIndex, teamId);
        elementTitle.text = t.teamName;
        elementImage.sprite = t.teamShopImage;
        elementStats = tg.teamBasicStats[teamId];

        td = FilesOperations.ReadTeamData(tgIndex, teamId);
        currentStats = TeamsManager.GetCurrentStats(tgIndex, teamId);
        // Without a save record, the team counts as not purchased and nextStepsStats keeps its
        // previous value; UpdateBars reads that value only for purchased teams.
        if (td != null)
        {
            isPurchased = td.isPurchased;
            // The next step is the current stats plus the increment GetNextStat returns for the
            // current evolution index.
            nextStepsStats = currentStats + TeamsManager.GetNextStat(td.currentStatsEvoIndex);
        }
        else
        {
            isPurchased = false;
        }

        AdditionalInfo();
    }

    private void AdditionalInfo()
    {
        if (isPurchased)
        {
            sellGroup.SetActive(false);
            UpgradeInfo();
        }
        else
        {
            improveGroup.SetActive(false);
            SellInfo();
        }

        areStatsLoaded = true;
        UpdateBars();
    }

    /// <summary>
    /// Uses the same price priority as the shop's purchase dialog: the first positive of soft
    /// coins, then hard coins, then a real-money price whose text comes from the store product.
    /// </summary>
    private void SellInfo()
    {
        int price = 0;

        if (tg.teamShopPrice[teamId].x > 0)
        {
            price = Mathf.FloorToInt(tg.teamShopPrice[teamId].x);
            coinImage.sprite = scSprite;
            priceLabel.text = price.ToString("N0");
            coinImage.gameObject.SetActive(true);
        }
        else if (tg.teamShopPrice[teamId].y > 0)
        {
            price = Mathf.FloorToInt(tg.teamShopPrice[teamId].y);
            coinImage.sprite = hcSprite;
            priceLabel.text = price.ToString("N0");
            coinImage.gameObject.SetActive(true);
        }
        else if (tg.teamShopPrice[teamId].z > 0)
        {
            coinImage.gameObject.SetActive(false);
            IAPProduct p = InAppPurchaseManager.instance.GetProductById("championsteams_0");
            priceLabel.text = p != null ? p.Price : "Not available";
        }

        sellGroup.SetActive(true);
        improveGroup.SetActive(false);
    }

    private void UpgradeInfo()
    {
        int maxMatches = 0;

        td = FilesOperations.ReadTeamData(tgIndex, teamId);
        if (td != null)
        {
            // Evolution index 4 is the last step. From there the card shows a translated text,
            // hides the upgrade button and returns before the sell group is touched.
            if (td.currentStatsEvoIndex < 4)
            {
                // Next multiple of five matches: with 7 played, (7 / 5 + 1) * 5 = 10, shown as
                // 7/10, and the available upgrades shown are 7 / 5 minus lastUpgrade.
                maxMatches =((td.matchsPlayed / 5) + 1) * 5;
            }
            else
            {
                improveLabel.text = SentencesReader.instance.Translation(123, -1);
                improveBtn.gameObject.SetActive(false);
                improveGroup.SetActive(true);
                return;
            }

            improveLabel.text = SentencesReader.instance.Translation(113, -1) + 
                td.matchsPlayed.ToString("N0") + "/" + maxMatches.ToString("N0");

            improveLabel.text += "\n" + 
                SentencesReader.instance.Translation(115, -1) + 
                        ((td.matchsPlayed / 5) - td.lastUpgrade).ToString("N0");
        }

        // With no save data, the sell group is shown next to the upgrade group.
        sellGroup.SetActive(td == null ? true : !td.isPurchased);
        improveGroup.SetActive(true);
    }

    private void LaunchTeamUpgrade()
    {
        // ShopData gets this team's indices before the event is raised, because ShopMessages draws
        // its dialog from ShopData while handling it.
        SaveShopData();
        EventManager.CallTeamUpgradeSelected(tgIndex, teamId);
    }

    private void PurchaseTeam()
    {
        SaveShopData();
        EventManager.CallTeamPurchaseSelected(tgIndex, teamId);
    }

    private void SaveShopData()
    {
        ShopData.UpdateShopData(tgIndex, teamId);
    }

    /// <summary>
    /// Same two-pass drawing as the shop dialogs: steps below the floored current stat are on. For
    /// a purchased team below evolution index 4, the steps up to the floored next-step stat get the
    /// up sprite.
    /// </summary>
    private void UpdateBars()
    {
        for (int a = 0; a < 10; a++)
        {
            strengthBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(currentStats.x) > a ? onIcon : offIcon;
            timeBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(currentStats.y) > a ? onIcon : offIcon;
            accuracyBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(currentStats.z) > a ? onIcon : offIcon;
        }

        if (!isPurchased)
            return;

        if (td == null)
            return;

        if (td.currentStatsEvoIndex >= 4)
            return;

        for (int a = Mathf.FloorToInt(currentStats.x); a < 10; a++)
        {
            strengthBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(nextStepsStats.x) > a ? upIcon : offIcon;
        }

        for (int a = Mathf.FloorToInt(currentStats.y); a < 10; a++)
        {
            timeBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(nextStepsStats.y) > a ? upIcon : offIcon;
        }

        for (int a = Mathf.FloorToInt(currentStats.z); a < 10; a++)
        {
            accuracyBar[a].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(nextStepsStats.z) > a ? upIcon : offIcon;
        }
    }
    #endregion


}
