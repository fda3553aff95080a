using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One league in the leagues list. The GameObject name must parse to the league's index.
/// </summary>
public class LeagueElement : MonoBehaviour
{
	private int leagueIndex;
	private Button button;

	private void Awake()
	{
		int.TryParse(this.name, out leagueIndex);
		button = GetComponent<Button>();
	}

	private void OnEnable()
	{
		button.onClick.AddListener(SelectLeague);
	}

	private void OnDisable()
	{
		button.onClick.RemoveListener(SelectLeague);
	}

	private void SelectLeague()
	{
		EventManager.CallLeagueSelected(leagueIndex);
	}
}
