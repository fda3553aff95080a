using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Select one group of teams.
/// </summary>
public class LeaguesGroupManager : MonoBehaviour
{
	[Header("Leagues Groups UI")]
	public RectTransform elementsContainer;

	[Header("Teams Groups UI")]
	public GameObject teamsGroups;

	public static int teamGroupSelectedShop = 0;

	[SerializeField] private LeagueElement[] elementsArray; 
	[SerializeField] private bool isLoaded;

	void OnEnable()
	{
		// GetComponentsInChildren returns an empty array rather than null when nothing is found,
		// so isLoaded is set even if no elements exist yet.
		elementsArray = elementsContainer.GetComponentsInChildren<LeagueElement>();
		if (elementsArray != null)
		{
			isLoaded = true;
		}

		// sync event elements
		EventManager.OnLeagueSelected -= TeamsGroupSelected;
		// Removing before adding keeps a single subscription if OnEnable runs again without
		// OnDisable.
		EventManager.OnLeagueSelected += TeamsGroupSelected;
	}
	void OnDisable()
	{
		// sync event elements
		EventManager.OnLeagueSelected -= TeamsGroupSelected;
	}

	void Update()
	{
		// Once loaded, Update does nothing; the retry below only runs while isLoaded is false.
		if (isLoaded)
		{
			return;
		}

		if (elementsContainer.gameObject.activeSelf)
		{
			// load elements
			elementsArray = elementsContainer.GetComponentsInChildren<LeagueElement>();
			if (elementsArray != null)
			{
				isLoaded = true;
			}
		}
	}

	void TeamsGroupSelected(int leIdx)
	{
		Debug.Log("Click on " + leIdx);
		// The team cards read the pick from PlayerPrefs when they are enabled, so it is stored
		// before the teams are shown.
		PlayerPrefs.SetInt("ShopTeamsGroupSelected", leIdx);
		teamsGroups.SetActive(true);
		// Stored statically so the teams screen opened next can read which league was picked.
		teamGroupSelectedShop = leIdx;
	}
}
