/*
 * Lists the player's waiting characters of grade MUTATION in a reusable grid, sorted by start
 * pollution level, name or job in either direction. OpenPanel stores the mode (Cure or
 * InComeWait), may reset the sort state, refreshes the two sort labels and then builds the list.
 * The sort buttons change the sort fields and rebuild through UpdateMutationList(true). The mode
 * picks the background layout and the cell state given to each grid item, and ClosePanel checks it
 * again to decide whether the room panel reopens. m_pLobbyScene is only assigned in OpenPanel and
 * AllRemoveBtn, so ClosePanel relies on one of them having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using ChemiJson;

public class LobbyScene_MutationListPanel : MonoBehaviour
{
    /// <summary>
    /// Cure gives layout 1 and SlotCure cells, and makes ClosePanel reopen the room panel in cure
    /// mode. InComeWait gives layout 2, which also shows the remove-all button.
    /// </summary>
    public enum PanelState { InComeWait, Cure }
    LobbyScene_Controller m_pLobbyScene;
    PanelState m_ePanelState;

    /// <summary>
    /// Members start at 1, so a field left at its default 0 matches none of them. If OpenPanel is
    /// never called with isInit true, MutationListSort leaves the wait-list order unchanged and
    /// UpdateSortType writes an empty label.
    /// </summary>
    public enum SortType { PollutionLevel = 1, Name, Job, };
    SortType m_eSortType;

    /// <summary>
    /// Up is the default value 0. For every sort type, Up means descending order (see
    /// MutationListSort).
    /// </summary>
    public enum SortRank { Up, Down, };
    SortRank m_eSortRank;

    /// <summary>
    /// Chosen from m_ePanelState in UpdateMutationList and copied into every cell built by a full
    /// rebuild.
    /// </summary>
    LobbyScene_MutationListContent.State m_eMutationListContentType;

    public UIReuseGrid m_pReuseGrid;
    public GameObject m_pSortTypeList;
    /// <summary>
    /// Cleared and refilled from the wait list on every UpdateMutationList. A full rebuild creates
    /// grid cells in this list's order.
    /// </summary>
    List<CharacterManager.CharacterOwn> m_lTempMutationList = new List<CharacterManager.CharacterOwn>();

    /// <summary>
    /// With isInit true the sort resets to pollution level, Up, and the grid is rebuilt from
    /// scratch. With false the previous sort is kept and the existing cells only redraw their
    /// stored data.
    /// </summary>
    public void OpenPanel(PanelState state, bool isInit)
    {
        m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        m_ePanelState = state;

        gameObject.SetActive(true);
        // The sort-type dropdown always starts closed when the panel opens.
        m_pSortTypeList.SetActive(false);

        if (isInit == true)
        {
            m_eSortType = SortType.PollutionLevel;
            m_eSortRank = SortRank.Up;
        }

        // The labels are refreshed before the list is built, so they match the sort that
        // UpdateMutationList applies.
        UpdateSortType();
        UpdateSortRank();
        UpdateMutationList(isInit);
    }

    /// <summary>
    /// Type 1 moves the sort button to x 280 and the dropdown to x 0, and hides AllRemoveBtn. Type
    /// 2 shifts both 170 units left (x 110 and -170) and shows AllRemoveBtn. Any other value hides
    /// both backgrounds and leaves everything else as it was.
    /// </summary>
    void SetBackGround(int type)
    {
        transform.Find("BackGround1").gameObject.SetActive(false);
        transform.Find("BackGround2").gameObject.SetActive(false);

        if (type == 1)
        {
            transform.Find("BackGround1").gameObject.SetActive(true);
            transform.Find("SortListBtn").transform.localPosition = new Vector3(280, 448, 0);
            transform.Find("SortTypeListPanel").transform.localPosition = new Vector3(0, 0, 0);
            transform.Find("AllRemoveBtn").gameObject.SetActive(false);
        }
        else if (type == 2)
        {
            transform.Find("BackGround2").gameObject.SetActive(true);
            transform.Find("SortListBtn").transform.localPosition = new Vector3(110, 448, 0);
            transform.Find("SortTypeListPanel").transform.localPosition = new Vector3(-170, 0, 0);
            transform.Find("AllRemoveBtn").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Filters and sorts first, then updates the count, title and layout for the current mode, then
    /// either rebuilds or refreshes the grid.
    /// </summary>
    public void UpdateMutationList(bool isReposition)
    {
        m_lTempMutationList.Clear();
        for (int i = 0; i < PlayerManager.GetInst().m_lWaitCharacterList.Count; i++)
        {
            if (PlayerManager.GetInst().m_lWaitCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.MUTATION)
            {
                m_lTempMutationList.Add(PlayerManager.GetInst().m_lWaitCharacterList[i]);
            }
        }

        MutationListSort();

        // Shows the list size over the MAX_OUTSIDE_CHARACTER_CNT constant. For example, 12
        // mutations with a limit of 10 reads "12/10" and turns red below, while exactly 10 stays
        // light grey. int.Parse throws if the constant is not an integer string.
        transform.Find("Count").GetComponent<UILabel>().text = m_lTempMutationList.Count + "/" + int.Parse(GlobalManager.GetInst().GetConstValue("MAX_OUTSIDE_CHARACTER_CNT"));

        if (m_lTempMutationList.Count > int.Parse(GlobalManager.GetInst().GetConstValue("MAX_OUTSIDE_CHARACTER_CNT")))
        {
            transform.Find("Count").GetComponent<UILabel>().color = new Color(0.9f, 0.21f, 0.21f);
        }
        else
        {
            transform.Find("Count").GetComponent<UILabel>().color = new Color(0.94f, 0.94f, 0.94f);
        }

        if (m_ePanelState == PanelState.Cure)
        {
            SetBackGround(1);
            transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("MUTATION_LIST_MOVE_IN");
            m_eMutationListContentType = LobbyScene_MutationListContent.State.SlotCure;
        }
        else if (m_ePanelState == PanelState.InComeWait)
        {
            SetBackGround(2);
            transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("MUTATION_LIST_MOVE_IN");
            m_eMutationListContentType = LobbyScene_MutationListContent.State.InComeWait;
        }

        // The true path clears the grid and adds one cell per sorted entry, with Index set to its
        // position and no slot data, then updates all cells once after the adds. The false path
        // walks the existing grid children and re-applies each one's stored cell data. In that
        // case every child needs a LobbyScene_MutationListContent, and each cell keeps the
        // character it was given at the last rebuild.
        if (isReposition == true)
        {
            m_pReuseGrid.ClearItem(true);

            for (int i = 0; i < m_lTempMutationList.Count; i++)
            {
                LobbyScene_MutationListContent.MutationListItemCellData cellData = new LobbyScene_MutationListContent.MutationListItemCellData();
                cellData.Index = i;
                cellData.m_pCharacterOwn = m_lTempMutationList[i];
                cellData.m_pSlotData = null;
                cellData.m_eListType = m_eMutationListContentType;

                m_pReuseGrid.AddItem(cellData, false);
            }

            m_pReuseGrid.UpdateAllCellData();
        }
        else
        {
            for (int i = 0; i < m_pReuseGrid.transform.childCount; i++)
            {
                LobbyScene_MutationListContent listContent = m_pReuseGrid.transform.GetChild(i).GetComponent<LobbyScene_MutationListContent>();

                listContent.UpdateData(listContent.GetCellData());
            }
        }
    }

    /// <summary>
    /// sort is -1 for Up, so the comparer returns -1 when A's key is larger, which puts A first.
    /// For example, levels 5 and 3 under Up order as 5, 3. Name is handled separately so that Up is
    /// descending there too. List.Sort is unstable, so entries with equal keys may change order
    /// between rebuilds.
    /// </summary>
    void MutationListSort()
    {
        int sort = 1;
        if (m_eSortRank == SortRank.Up)
            sort = -1;

        if (m_eSortType == SortType.PollutionLevel)
        {
            m_lTempMutationList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (A.m_pData.m_iStartPollutionLevel > B.m_pData.m_iStartPollutionLevel)
                    return sort;
                else if (A.m_pData.m_iStartPollutionLevel < B.m_pData.m_iStartPollutionLevel)
                    return -sort;
                else
                    return 0;
            });
        }
        else if (m_eSortType == SortType.Name)
        {
            m_lTempMutationList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                // sort == 1 (Down) compares A to B, giving ascending alphabetical order. Up swaps
                // the operands to get descending order. string.CompareTo is culture-sensitive.
                if (sort == 1)
                {
                    return A.m_pData.m_strName.CompareTo(B.m_pData.m_strName);
                }
                else
                {
                    return B.m_pData.m_strName.CompareTo(A.m_pData.m_strName);
                }
            });
        }
        else if (m_eSortType == SortType.Job)
        {
            m_lTempMutationList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (A.m_pData.m_iJobId > B.m_pData.m_iJobId)
                    return sort;
                else if (A.m_pData.m_iJobId < B.m_pData.m_iJobId)
                    return -sort;
                else
                    return 0;
            });
        }
    }

    /// <summary>
    /// Only changes the button sprite and label. Re-sorting is up to the caller.
    /// </summary>
    public void UpdateSortRank()
    {
        if (m_eSortRank == LobbyScene_MutationListPanel.SortRank.Up)
        {
            transform.Find("SortRankBtn").GetComponent<UIButton>().normalSprite = "invasion_button_up";
            transform.Find("SortRankBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_CITIZEN_SORT_RANK_UP");
        }
        else
        {
            transform.Find("SortRankBtn").GetComponent<UIButton>().normalSprite = "invasion_button_down";
            transform.Find("SortRankBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_CITIZEN_SORT_RANK_DOWN");
        }
    }

    /// <summary>
    /// Shows the localized name of the current sort type. A value outside the three members leaves
    /// the label empty.
    /// </summary>
    public void UpdateSortType()
    {
        string sortType = string.Empty;

        if (m_eSortType == LobbyScene_MutationListPanel.SortType.PollutionLevel)
        {
            sortType = LanguageManager.GetInst().GetText("POLLUTION_LEVEL");
        }
        else if (m_eSortType == LobbyScene_MutationListPanel.SortType.Name)
        {
            sortType = LanguageManager.GetInst().GetText("NAME");
        }
        else if (m_eSortType == LobbyScene_MutationListPanel.SortType.Job)
        {
            sortType = LanguageManager.GetInst().GetText("JOB");
        }

        transform.Find("SortListBtn/Label").GetComponent<UILabel>().text = sortType;
    }

    /// <summary>
    /// Flips the rank, then rebuilds the grid with reposition so the cells appear in the new order.
    /// </summary>
    public void UpdateSortRankBtn()
    {
        if (m_eSortRank == SortRank.Up)
        {
            m_eSortRank = SortRank.Down;
        }
        else if (m_eSortRank == SortRank.Down)
        {
            m_eSortRank = SortRank.Up;
        }

        UpdateSortRank();
        UpdateMutationList(true);
    }

    /// <summary>
    /// Stores the type and rebuilds the grid. The dropdown's visibility is left unchanged.
    /// </summary>
    public void SetSortType(SortType sortType)
    {
        m_eSortType = sortType;

        UpdateSortType();
        UpdateMutationList(true);
    }

    public void SortTypeBtn()
    {
        m_pSortTypeList.SetActive(!m_pSortTypeList.activeSelf);
    }

    /// <summary>
    /// Counts MUTATION entries in the wait list with the same filter UpdateMutationList uses, and
    /// shows that count in a banish confirmation with state MutationAllRemove. Nothing is removed
    /// here.
    /// </summary>
    public void AllRemoveBtn()
    {
        m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        int removeCnt = 0;

        for (int i = 0; i < PlayerManager.GetInst().m_lWaitCharacterList.Count; i++)
        {
            if (PlayerManager.GetInst().m_lWaitCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.MUTATION)
            {
                removeCnt++;
            }
        }

        m_pLobbyScene.m_pFeedBackPanel.OpenBanishOkCancelPanel(LanguageManager.GetInst().GetText("WAIT_MUTATION_ALL_KICK", removeCnt.ToString()), LanguageManager.GetInst().GetText("MUTATION_BANISH_POINT_NOT_GET"), UI_BanishOkCancel.State.MutationAllRemove, null);
    }

    /// <summary>
    /// Hides the shared black background and this panel. In Cure mode it then reopens the room
    /// panel in cure mode.
    /// </summary>
    public void ClosePanel()
    {
        m_pLobbyScene.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);

        if (m_ePanelState == PanelState.Cure)
        {
            m_pLobbyScene.OpenRoomPanel(LobbyScene_RoomPanel.PanelState.Cure);
        }

        //튜토리얼
        if (TutorialManager.Instance.isEnable == true && TutorialManager.Instance.GetNowStep() == 3000)
        {
            // Advances only when the tutorial is enabled and currently at step 3000.
            TutorialManager.Instance.NextStep();
        }
    }
}
