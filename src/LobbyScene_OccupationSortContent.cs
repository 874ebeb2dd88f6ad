/*
 * A sort button in the occupation citizen list: on click it passes its Inspector-set sort type to
 * the list panel, then runs the panel's SortTypeBtn.
 */
using UnityEngine;

public class LobbyScene_OccupationSortContent : MonoBehaviour {
    public LobbyScene_OccuaptionCitizenPanel.SortType m_eSortType;

    public void OnClick()
    {
        LobbyScene_OccuaptionCitizenPanel pPanelScript = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pOccupationCitizenListPanel.GetComponent<LobbyScene_OccuaptionCitizenPanel>();

        pPanelScript.SetSortType(m_eSortType);
        pPanelScript.SortTypeBtn();
    }
}
