/*
 * Sort button that hands its configured sort type to the lobby's citizen list panel when clicked.
 */
using UnityEngine;

public class LobbyScene_CitizenListSortContent : MonoBehaviour
{
    public LobbyScene_CitizenListPanel.SortType m_eSortType;

    public void OnClick()
    {
        // init button sortType
        LobbyScene_CitizenListPanel citizenListPanel = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pCitizenListPanel.GetComponent<LobbyScene_CitizenListPanel>();
        // The sort type is stored first, and SortTypeBtn is called after it.
        citizenListPanel.SetSortType(m_eSortType);
        citizenListPanel.SortTypeBtn();
    }
}
