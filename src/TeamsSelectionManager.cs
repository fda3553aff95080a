/*
 * SetupElements stores the given index in teamGroupSelected; the enable and disable hooks are
 * empty.
 */
using UnityEngine;

public class TeamsSelectionManager : MonoBehaviour {

    private int teamGroupSelected;

    #region Unity METHODS
    private void OnEnable ()
    {

    }
	
    private void OnDisable()
    {

    }
    #endregion

    private void SetupElements(int leIdx)
    {
        teamGroupSelected = leIdx;
    }
}
