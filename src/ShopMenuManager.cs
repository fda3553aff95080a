/*
 * Runs the shop scene, whose panels sit in mainGroups at the positions given by ShopMenuPanels, so
 * list order must match that enum. Buttons and EventManager events all lead to ShowGroup, which
 * fades out the other visible panels and fades in the chosen one. When the fade-in ends, Check
 * leaves only that panel active and CheckCoach updates first-visit flags and shows help. Start can
 * open a coins panel chosen by a stored index and then clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ShopMenuManager : MonoBehaviour
{
	[Header("Top Buttons")]
	public Button btnMenu;
	public Button btnFreeSoftCoins;

	[Header("Main Groups Buttons")]
	public Button btnHome;
	public Button btnGoTeams;
	public Button btnGoStrategy;
	public Button btnGoGold;
	public Button btnGoMoney;

	[Header("Main Groups")]
	public List<CanvasGroup> mainGroups;

	[Header("Alpha Animation time")]
	public float timeToComplete = 1f;
	GameObject toShow;

	CoachData cd;

	private void Awake()
	{
		// Without an Adman instance the logo scene is loaded and the coach data stays unread,
		// which Start checks.
		if (Adman.instance == null)
		{
			SceneManager.LoadScene("2.0_KrakenLogo-c#");
			return;
		}

		cd = FilesOperations.ReadSavedCoachData();
	}

	void OnEnable()
	{
		EventManager.CallShowLoading();

		btnMenu.onClick.AddListener(BackToMenu);
		// These lambdas are new delegates, which RemoveListener would not match, so OnDisable
		// removes all of these buttons' listeners.
		btnHome.onClick.AddListener(() => { ShowGroup(ShopMenuPanels.MainGroup); });
		btnGoTeams.onClick.AddListener(() => { ShowGroup(ShopMenuPanels.LeaguesGroup); });
		btnGoStrategy.onClick.AddListener(() => { ShowGroup(ShopMenuPanels.Strategy); });
		btnGoGold.onClick.AddListener(() => { ShowGroup(ShopMenuPanels.Gold); });
		btnGoMoney.onClick.AddListener(() => { ShowGroup(ShopMenuPanels.Money); });

		EventManager.OnLoadPanel += ShowGroup;
		EventManager.OnTeamUpgradeSelected += ShowTeamUpgradePanel;
		EventManager.OnTeamPurchaseSelected += ShowTeamUpgradePanel;

		EventManager.CallHideLoading();
	}
	
	void Start()
	{
		// Awake left the coach data unread when it sent the player to the logo scene.
		if (cd == null)
		{
			return;
		}

		if (cd.firstTimeShop)
		{
			cd.firstTimeShop = false;
			FilesOperations.SaveCoachData(cd);
		}

		// Stored index 0 opens Gold and 1 opens Money; any other value keeps the default panel.
		// Resetting it to -1 keeps later visits from jumping there again.
		if (FilesOperations.ReadGotoCoinsPanelByIndex() == 0)
		{
			ShowGroup(ShopMenuPanels.Gold);
		}
		else if (FilesOperations.ReadGotoCoinsPanelByIndex() == 1)
		{
			ShowGroup(ShopMenuPanels.Money);
		}

		FilesOperations.SaveGotoPanelByIndex(-1);
	}

	private void OnDisable()
	{
		btnMenu.onClick.RemoveListener(BackToMenu);
		btnHome.onClick.RemoveAllListeners();
		btnGoTeams.onClick.RemoveAllListeners();
		btnGoStrategy.onClick.RemoveAllListeners();
		btnGoGold.onClick.RemoveAllListeners();
		btnGoMoney.onClick.RemoveAllListeners();

		EventManager.OnLoadPanel -= ShowGroup;
		EventManager.OnTeamUpgradeSelected -= ShowTeamUpgradePanel;
		EventManager.OnTeamPurchaseSelected -= ShowTeamUpgradePanel;
	}

	void ShowTeamUpgradePanel(int tgIndex, int tIndex)
	{
		ShopData.UpdateShopData(tgIndex, tIndex);

		ShowGroup(ShopMenuPanels.Messages);
	}

	void ShowGroup(ShopMenuPanels idx)
	{
		for (int i = 0; i < mainGroups.Count; i++)
		{
			// Only panels that are active fade out, so hidden ones are not touched.
			if (i != (int)idx)
			{
				if (mainGroups[i].gameObject.activeSelf)
				{
					StartCoroutine(FadeOut(i));
				}
			}
			else if (i == (int)ShopMenuPanels.MainGroup)
			{
				// Choosing the main group reloads the active scene.
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
			}
		}

		StartCoroutine(FadeIn((int)idx));

		// Home button hidden only on the main group.
		btnHome.gameObject.SetActive(idx != ShopMenuPanels.MainGroup);

	}

	IEnumerator FadeIn(int idx)
	{
		float elapsedTime = 0f;
		// The panel starts invisible and stays non-interactable until Check; blocksRaycasts is on
		// so clicks during the fade are caught by it.
		mainGroups[idx].alpha = 0;
		mainGroups[idx].gameObject.SetActive(true);
		mainGroups[idx].blocksRaycasts = true;
		mainGroups[idx].interactable = false;

		while (elapsedTime < 1)
		{
			elapsedTime += Time.deltaTime / timeToComplete;
			// Lerping from the current alpha with a growing t makes the fade ease out; with
			// timeToComplete 1 at 60 frames a second it takes about 60 frames, then alpha is set
			// to exactly 1.
			mainGroups[idx].alpha = Mathf.Lerp(mainGroups[idx].alpha, 1f, elapsedTime);
			yield return new WaitForEndOfFrame();
		}

		mainGroups[idx].alpha = 1f;

		// The short wait lets fade-outs of the same length finish before Check deactivates those
		// panels.
		yield return new WaitForSeconds(0.3f);
		Check(idx);
	}

	IEnumerator FadeOut(int idx)
	{
		float elapsedTime = 0f;
		mainGroups[idx].interactable = false;
		
		while (elapsedTime < 1)
		{
			elapsedTime += Time.deltaTime / timeToComplete;
			mainGroups[idx].alpha = Mathf.Lerp(mainGroups[idx].alpha, 0f, elapsedTime);
			yield return null;
		}

		mainGroups[idx].alpha = 0f;
		// Stops the invisible panel from catching clicks until Check deactivates it.
		mainGroups[idx].blocksRaycasts = false;
	}

	void Check(int idx)
	{
		for (int i = 0; i < mainGroups.Count; i++)
		{
			mainGroups[i].gameObject.SetActive(i == idx);
			mainGroups[i].interactable = i == idx;
		}

		CheckCoach(idx);
	}

	void CheckCoach(int idx)
	{
		// Read again so the flag changes apply to the latest saved data; it is saved even when no
		// flag changed.
		cd = FilesOperations.ReadSavedCoachData();
		switch (idx)
		{
			case (int)ShopMenuPanels.LeaguesGroup:
				cd.firstTimeShopLeagues = false;
				break;
			case (int)ShopMenuPanels.Teams:
				if (cd.firstTimeShopTeams)
				{
					// Help is shown only on the first visit, since the flag is cleared and saved
					// right after.
					EventManager.CallShowHelp("Teams_0");
					cd.firstTimeShopTeams = false;
				}
				break;
			case (int)ShopMenuPanels.Strategy:
				if (cd.firstTimeShopStrategies)
				{
					EventManager.CallShowHelp("Strategies");
					cd.firstTimeShopStrategies = false;
				}
				break;
		}
		FilesOperations.SaveCoachData(cd);
	}

	void BackToMenu()
	{
		EventManager.CallShowLoading();
		SceneManager.LoadScene("2.0_Menu-c#");
	}
}
