/*
 * Builds, filters, sorts and shows a list of owned or waiting citizens in a reusable grid, with
 * the rules chosen by which of ten panel states it was opened for. OpenPanel records the state,
 * can reset the sort, refreshes the sort button labels and then calls UpdateCitizenList.
 * UpdateCitizenList fills m_lTempCitizenList from the player's lists, sorts it with
 * CitizenListSort using the stored sort type and rank, sets the empty and hint labels, and either
 * rebuilds the grid or refreshes the cells already in it. The sort buttons change the stored type
 * or rank and always rebuild the grid, while ClosePanel sends some states back to the panel that
 * opened the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyScene_CitizenListPanel : MonoBehaviour
{
    /// <summary>
    /// Selects the title, the filter rules, the empty-list message, the cell mode given to each
    /// grid cell, and where ClosePanel returns to.
    /// </summary>
    public enum PanelState
    {
        ExploreStart,
        ExploreWait,
        AllShow,
        InComeWait,
        Create,
        Live,
        Product,
        Gate,
        PvP,
        InfinityTower
    }

    /// <summary>
    /// Up sets the comparer sign to -1 in CitizenListSort, which puts larger values first for most
    /// sort types.
    /// </summary>
    public enum SortRank
    {
        Up,
        Down
    }

    /// <summary>
    /// The values start at 1, so the field's default of 0 matches no branch: until a sort type is
    /// set, CitizenListSort keeps the collected order and UpdateSortType writes an empty label.
    /// </summary>
    public enum SortType
    {
        Level = 1,
        Name = 2,
        Job = 3,
        State = 4,
        Happiness = 5,
        Ability = 6
    }

    private LobbyScene_Controller m_pLobbyScene;
    private PanelState m_ePanelState;
    /// <summary>
    /// Cleared and refilled on each UpdateCitizenList call; it holds the filtered and sorted
    /// citizens that feed the grid cells and the count and empty labels.
    /// </summary>
    private List<CharacterManager.CharacterOwn> m_lTempCitizenList = new List<CharacterManager.CharacterOwn>();
    private SortType m_eSortType;
    private SortRank m_eSortRank;
    /// <summary>
    /// Copied into every grid cell so the cell knows which mode to draw; it is set by the branch in
    /// UpdateCitizenList that matches the panel state.
    /// </summary>
    private LobbyScene_CitizenListContent.State m_eCitizenListContentType;

    public UIReuseGrid m_pReuseGrid;
    public GameObject m_pSortTypeList;

    public PanelState GetPanelState()
    {
        return m_ePanelState;
    }

    public void SetPanelState(PanelState state)
    {
        m_ePanelState = state;
    }

    /// <summary>
    /// With isInit true the sort goes back to Level and Up and the grid is rebuilt. With isInit
    /// false the earlier sort type and rank are kept and only the existing cells are refreshed.
    /// </summary>
    public void OpenPanel(PanelState state, bool isInit)
    {
        // The controller is looked up again here, and again in AllRemoveBtn and both close
        // methods, so those methods work without an earlier OpenPanel call.
        m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        m_ePanelState = state;

        gameObject.SetActive(true);
        // The sort type dropdown always starts closed, even if it was left open when the panel was
        // last shown.
        m_pSortTypeList.SetActive(false);

        if (isInit)
        {
            m_eSortType = SortType.Level;
            m_eSortRank = SortRank.Up;
        }

        UpdateSortType();
        UpdateSortRank();
        UpdateCitizenList(isInit);
    }

    /// <summary>
    /// Type 1 is the normal layout. Type 2 moves the sort button and dropdown 170 units left and
    /// shows the remove-all button; only InComeWait uses it. Any other value hides both backgrounds
    /// and leaves the positions as they were.
    /// </summary>
    private void SetBackGround(int type)
    {
        this.transform.Find("BackGround1").gameObject.SetActive(false);
        this.transform.Find("BackGround2").gameObject.SetActive(false);

        if (type == 1)
        {
            this.transform.Find("BackGround1").gameObject.SetActive(true);
            this.transform.Find("SortListBtn").transform.localPosition = new Vector3(280, 448, 0);
            this.transform.Find("SortTypeListPanel").transform.localPosition = new Vector3(0, 0, 0);
            this.transform.Find("AllRemoveBtn").gameObject.SetActive(false);
        }
        else if (type == 2)
        {
            this.transform.Find("BackGround2").gameObject.SetActive(true);
            this.transform.Find("SortListBtn").transform.localPosition = new Vector3(110, 448, 0);
            this.transform.Find("SortTypeListPanel").transform.localPosition = new Vector3(-170, 0, 0);
            this.transform.Find("AllRemoveBtn").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The branch for the current state picks the citizens and sets the labels, then the list is
    /// sorted. With isReposition true the grid is cleared and given one cell per listed citizen.
    /// With false, every existing grid child is redrawn from the cell data it already holds, and
    /// the list just built only drives the labels.
    /// </summary>
    public void UpdateCitizenList(bool isReposition)
    {
        m_lTempCitizenList.Clear();
        // The count and map labels are hidden first, and only the InComeWait and explore-type
        // branches show them again, so a label from an earlier state never stays on screen.
        this.transform.Find("Count").gameObject.SetActive(false);
        this.transform.Find("SelectMap").gameObject.SetActive(false);

        // The four room-slot states list only free citizens: anyone auto-exploring, placed on any
        // floor or with a nonzero explore wait type is left out.
        if (m_ePanelState == PanelState.Create || m_ePanelState == PanelState.Live ||
            m_ePanelState == PanelState.Product || m_ePanelState == PanelState.Gate)
        {
            SetBackGround(1);
            this.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_LIST_SLOT");
            for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
            {
                CharacterManager.CharacterOwn pCharacterData = PlayerManager.GetInst().m_lCharacterList[i];
                if (pCharacterData.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                {
                    bool isInsert = true;

                    if (MapManager.GetInst().IsAutoExploreCharacter(pCharacterData.m_iId))
                        isInsert = false;

                    if (RoomManager.GetInst().GetIsCharacterFloorData(pCharacterData.m_iId) != null)
                        isInsert = false;

                    if (pCharacterData.m_iExploreWaitType != 0)
                        isInsert = false;

                    // Live also leaves out citizens whose current HP equals their max HP, so only
                    // hurt citizens are offered.
                    if (m_ePanelState == PanelState.Live)
                    {
                        if (CharacterManager.GetInst().GetNowHp(pCharacterData) == CharacterManager.GetInst().GetMaxHp(pCharacterData))
                            isInsert = false;
                    }

                    if (isInsert)
                        m_lTempCitizenList.Add(pCharacterData);
                }
            }

            // SlotPlace is shared by all four slot states, so a cell cannot tell Create, Live,
            // Product and Gate apart.
            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.SlotPlace;
        }
        else if (m_ePanelState == PanelState.AllShow)
        {
            SetBackGround(1);
            this.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_LIST_ALL");
            for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
            {
                CharacterManager.CharacterOwn pCharacterData = PlayerManager.GetInst().m_lCharacterList[i];
                // AllShow lists every citizen.
                if (pCharacterData.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                    m_lTempCitizenList.Add(pCharacterData);
            }

            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.Normal;
        }
        else if (m_ePanelState == PanelState.ExploreStart)
        {
            SetBackGround(1);
            this.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_LIST_EXPLORE_START");
            for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
            {
                CharacterManager.CharacterOwn pCharacterData = PlayerManager.GetInst().m_lCharacterList[i];
                if (pCharacterData.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                {
                    bool isInsert = true;

                    if (pCharacterData.m_iExploreWaitType != 0)
                        isInsert = false;

                    if (RoomManager.GetInst().GetIsCharacterFloorData(pCharacterData.m_iId) != null)
                    {
                        // The floor lookup is repeated to get the data. The shelter room id from
                        // it is passed to GetRoomData, whose result is used without a null check.
                        RoomManager.RoomFloorData pFloorData = RoomManager.GetInst().GetIsCharacterFloorData(pCharacterData.m_iId);
                        if (RoomManager.GetInst().GetRoomData(pFloorData.m_iShelterRoomId).m_iType == 5)
                            isInsert = false;
                    }

                    if (MapManager.GetInst().IsAutoExploreCharacter(pCharacterData.m_iId))
                        isInsert = false;

                    // The citizen's level, computed from experience, must be at least the selected
                    // map's level. For example, a level 9 citizen is left out for a level 10 map
                    // but kept for a level 9 map.
                    if (MapManager.GetInst().GetNowSelectMap().m_iLevel <= CharacterManager.GetInst().GetCitizenLevelByExp(pCharacterData.GetExp()) && isInsert)
                        m_lTempCitizenList.Add(pCharacterData);
                }
            }

            // The map name key is built as "MAP_" plus the map id and is followed by its level,
            // for example "MAP_3" text plus " (Lv.10)".
            MapManager.MapData pNowMap = MapManager.GetInst().GetNowSelectMap();
            this.transform.Find("SelectMap").gameObject.SetActive(true);
            this.transform.Find("SelectMap").GetComponent<UILabel>().text =
                LanguageManager.GetInst().GetText("MAP_" + pNowMap.m_iId) + " (Lv." + pNowMap.m_iLevel + ")";

            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.Explore;
        }
        else if (m_ePanelState == PanelState.PvP)
        {
            SetBackGround(1);
            this.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_LIST_PVP");
            for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
            {
                CharacterManager.CharacterOwn pCharacterData = PlayerManager.GetInst().m_lCharacterList[i];
                if (pCharacterData.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                {
                    bool isInsert = true;

                    if (pCharacterData.m_iExploreWaitType != 0)
                        isInsert = false;

                    if (RoomManager.GetInst().GetIsCharacterFloorData(pCharacterData.m_iId) != null)
                    {
                        RoomManager.RoomFloorData pFloorData = RoomManager.GetInst().GetIsCharacterFloorData(pCharacterData.m_iId);
                        if (RoomManager.GetInst().GetRoomData(pFloorData.m_iShelterRoomId).m_iType == 5)
                            isInsert = false;
                    }

                    if (MapManager.GetInst().IsAutoExploreCharacter(pCharacterData.m_iId))
                        isInsert = false;

                    if (isInsert)
                        m_lTempCitizenList.Add(pCharacterData);
                }
            }

            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.PvP;
        }
        else if (m_ePanelState == PanelState.ExploreWait)
        {
            SetBackGround(1);
            this.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_LIST_EXPLORE_RETURN");

            for (int i = 0; i < PlayerManager.GetInst().m_lExploreWaitList.Count; i++)
            {
                m_lTempCitizenList.Add(PlayerManager.GetInst().m_lExploreWaitList[i]);
            }

            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.ExploreWait;
        }
        else if (m_ePanelState == PanelState.InComeWait)
        {
            SetBackGround(2);
            this.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_LIST_MOVE_IN");

            for (int i = 0; i < PlayerManager.GetInst().m_lWaitCharacterList.Count; i++)
            {
                if (PlayerManager.GetInst().m_lWaitCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                    m_lTempCitizenList.Add(PlayerManager.GetInst().m_lWaitCharacterList[i]);
            }

            this.transform.Find("Count").gameObject.SetActive(true);
            // The constant is parsed with int.Parse, which throws if the stored text is not an
            // integer.
            this.transform.Find("Count").GetComponent<UILabel>().text = m_lTempCitizenList.Count + "/" + int.Parse(GlobalManager.GetInst().GetConstValue("MAX_OUTSIDE_CHARACTER_CNT"));
            // Red only when the count is strictly above the maximum. With a maximum of 10, 11
            // waiting citizens show "11/10" in red and exactly 10 stay in the light color.
            if (m_lTempCitizenList.Count > int.Parse(GlobalManager.GetInst().GetConstValue("MAX_OUTSIDE_CHARACTER_CNT")))
                this.transform.Find("Count").GetComponent<UILabel>().color = new Color(0.9f, 0.21f, 0.21f);
            else
                this.transform.Find("Count").GetComponent<UILabel>().color = new Color(0.94f, 0.94f, 0.94f);
            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.InComeWait;
        }
        else if (m_ePanelState == PanelState.InfinityTower)
        {
            SetBackGround(1);
            this.transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_LIST_EXPLORE_START");
            for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
            {
                CharacterManager.CharacterOwn pCharacterData = PlayerManager.GetInst().m_lCharacterList[i];
                if (pCharacterData.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                {
                    bool isInsert = true;

                    if (pCharacterData.m_iExploreWaitType != 0)
                        isInsert = false;

                    if (RoomManager.GetInst().GetIsCharacterFloorData(pCharacterData.m_iId) != null)
                    {
                        RoomManager.RoomFloorData pFloorData = RoomManager.GetInst().GetIsCharacterFloorData(pCharacterData.m_iId);
                        if (RoomManager.GetInst().GetRoomData(pFloorData.m_iShelterRoomId).m_iType == 5)
                            isInsert = false;
                    }

                    if (MapManager.GetInst().IsAutoExploreCharacter(pCharacterData.m_iId))
                        isInsert = false;

                    if (MapManager.GetInst().GetNowSelectMap().m_iLevel <= CharacterManager.GetInst().GetCitizenLevelByExp(pCharacterData.GetExp()) && isInsert)
                        m_lTempCitizenList.Add(pCharacterData);
                }
            }

            MapManager.MapData pNowMap = MapManager.GetInst().GetNowSelectMap();
            this.transform.Find("SelectMap").gameObject.SetActive(true);
            this.transform.Find("SelectMap").GetComponent<UILabel>().text =
                LanguageManager.GetInst().GetText("MAP_" + pNowMap.m_iId) + " (Lv." + pNowMap.m_iLevel + ")";

            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.InfinityTower;
        }

        // Sorting runs after filtering and before the labels and grid, so cell Index values follow
        // the sorted order.
        CitizenListSort();

        // The label is hidden each time and shown again only by the cases below.
        this.transform.Find("Empty").gameObject.SetActive(false);
        // When the list is empty the label shows a per-state message. AllShow, ExploreWait and
        // InComeWait have none, so their label is cleared.
        if (m_lTempCitizenList.Count == 0)
        {
            this.transform.Find("Empty").gameObject.SetActive(true);
            if (m_ePanelState == PanelState.Live)
                this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_ENTRY_EMPTY_LIVE");
            else if (m_ePanelState == PanelState.Create)
                this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_ENTRY_EMPTY_CREATE");
            else if (m_ePanelState == PanelState.Gate)
                this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_ENTRY_EMPTY_GATE");
            else if (m_ePanelState == PanelState.ExploreStart || m_ePanelState == PanelState.InfinityTower)
                this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_ENTRY_EMPTY_EXPLORE");
            else if (m_ePanelState == PanelState.Product)
                this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_ENTRY_EMPTY_PRODUCT");
            else if (m_ePanelState == PanelState.PvP)
                this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_ENTRY_EMPTY_PVP");
            else
                this.transform.Find("Empty").GetComponent<UILabel>().text = string.Empty;
        }
        else if (m_lTempCitizenList.Count == 1)
        {
            if (m_ePanelState == PanelState.ExploreStart || m_ePanelState == PanelState.ExploreWait || m_ePanelState == PanelState.InfinityTower)
            {
                this.transform.Find("Empty").gameObject.SetActive(true);
                if (m_ePanelState == PanelState.ExploreStart || m_ePanelState == PanelState.InfinityTower)
                    this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("EXPLORE_START_SELECT_CITIZEN");
                else if (m_ePanelState == PanelState.ExploreWait)
                    this.transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("EXPLORE_RETURN_SELECT_CITIZEN");
            }
        }

        // The PvP send button is shown only in the PvP state and is hidden again whenever another
        // state refreshes the list.
        this.transform.Find("SendPvP").gameObject.SetActive(m_ePanelState == PanelState.PvP);

        if (isReposition)
        {
            // The true argument is passed on to UIReuseGrid.ClearItem before the cells are added
            // again.
            m_pReuseGrid.ClearItem(true);

            for (int i = 0; i < m_lTempCitizenList.Count; i++)
            {
                var cellData = new LobbyScene_CitizenListContent.CitizenListItemCellData();

                cellData.Index = i;
                cellData.m_pCharacterOwn = m_lTempCitizenList[i];
                // The slot data is always null in cells built here.
                cellData.m_pSlotData = null;
                cellData.m_eListType = m_eCitizenListContentType;

                m_pReuseGrid.AddItem(cellData);
            }

            // Called once after all AddItem calls so the grid draws the whole new set together.
            m_pReuseGrid.UpdateAllCellData();
        }
        else
        {
            for (int i = 0; i < m_pReuseGrid.transform.childCount; i++)
            {
                // Assumes every child of the grid has a LobbyScene_CitizenListContent component; a
                // child without one would make GetComponent return null here.
                LobbyScene_CitizenListContent pContent = m_pReuseGrid.transform.GetChild(i).GetComponent<LobbyScene_CitizenListContent>();
                pContent.UpdateData(pContent.GetCellData());
            }
        }
    }


    /// <summary>
    /// Each comparer returns iSort or -iSort, so one flag flips the direction. List.Sort is not
    /// stable, so citizens with equal keys may change order between refreshes.
    /// </summary>
    private void CitizenListSort()
    {
        int iSort = 1;
        // Up gives -1, so a comparer that returns iSort for "A larger" puts A first. With Up, exp
        // 300 vs 100 returns -1 and 300 comes first; with Down it returns 1 and 100 comes first.
        if (m_eSortRank == SortRank.Up)
            iSort = -1;

        if (m_eSortType == SortType.Level)
        {
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (A.GetExp() > B.GetExp())
                    return iSort;
                if (A.GetExp() < B.GetExp())
                    return -iSort;
                return 0;
            });
        }
        else if (m_eSortType == SortType.Name)
        {
            // Name handles the direction by swapping the operands instead of using the sign: Down
            // (iSort 1) sorts A to Z and Up sorts Z to A.
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (iSort == 1)
                    return A.m_pData.m_strName.CompareTo(B.m_pData.m_strName);
                return B.m_pData.m_strName.CompareTo(A.m_pData.m_strName);
            });
        }
        else if (m_eSortType == SortType.Job)
        {
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (A.m_pData.m_iJobId > B.m_pData.m_iJobId)
                    return iSort;
                if (A.m_pData.m_iJobId < B.m_pData.m_iJobId)
                    return -iSort;
                return 0;
            });
        }
        else if (m_eSortType == SortType.State)
        {
            // The test is the reverse of the other types: a lower state rank returns iSort, so
            // with Up a lower rank comes first and with Down a higher rank comes first.
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (CharacterManager.GetInst().GetNowCharacterStateRank(A) < CharacterManager.GetInst().GetNowCharacterStateRank(B))
                    return iSort;
                if (CharacterManager.GetInst().GetNowCharacterStateRank(A) > CharacterManager.GetInst().GetNowCharacterStateRank(B))
                    return -iSort;
                return 0;
            });
        }
        else if (m_eSortType == SortType.Happiness)
        {
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (CharacterManager.GetInst().GetNowHappinessRate(A) > CharacterManager.GetInst().GetNowHappinessRate(B))
                    return iSort;
                if (CharacterManager.GetInst().GetNowHappinessRate(A) < CharacterManager.GetInst().GetNowHappinessRate(B))
                    return -iSort;
                return 0;
            });
        }
        else if (m_eSortType == SortType.Ability)
        {
            // Sorts by the sum of the four stats. For example, A with 5+6+7+2=20 and B with 18
            // gives A first under Up.
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                int iSumA = (A.GetCon() + A.GetDex() + A.GetStr() + A.GetLuck());
                int iSumB = (B.GetCon() + B.GetDex() + B.GetStr() + B.GetLuck());

                if (iSumA > iSumB)
                    return iSort;
                if (iSumA < iSumB)
                    return -iSort;
                return 0;
            });
        }
    }

    /// <summary>
    /// Changes only the button's sprite name and label; the list is not re-sorted here.
    /// </summary>
    public void UpdateSortRank()
    {
        if (m_eSortRank == SortRank.Up)
        {
            this.transform.Find("SortRankBtn").GetComponent<UIButton>().normalSprite = "invasion_button_up";
            this.transform.Find("SortRankBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_CITIZEN_SORT_RANK_UP");
        }
        else
        {
            this.transform.Find("SortRankBtn").GetComponent<UIButton>().normalSprite = "invasion_button_down";
            this.transform.Find("SortRankBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_CITIZEN_SORT_RANK_DOWN");
        }
    }

    /// <summary>
    /// Writes the label for the current sort type; a type outside the six values leaves it empty.
    /// </summary>
    public void UpdateSortType()
    {
        string strTypeText = string.Empty;
        if (m_eSortType == SortType.Level)
            strTypeText = LanguageManager.GetInst().GetText("LEVEL");
        else if (m_eSortType == SortType.Name)
            strTypeText = LanguageManager.GetInst().GetText("NAME");
        else if (m_eSortType == SortType.Job)
            strTypeText = LanguageManager.GetInst().GetText("JOB");
        else if (m_eSortType == SortType.State)
            strTypeText = LanguageManager.GetInst().GetText("STATE");
        else if (m_eSortType == SortType.Happiness)
            strTypeText = LanguageManager.GetInst().GetText("HAPPINESS");
        else if (m_eSortType == SortType.Ability)
            strTypeText = LanguageManager.GetInst().GetText("ABILITY");

        this.transform.Find("SortListBtn/Label").GetComponent<UILabel>().text = strTypeText;
    }

    /// <summary>
    /// Flips the rank, updates the button and always rebuilds the grid so the new order is shown.
    /// </summary>
    public void UpdateSortRankBtn()
    {
        if (m_eSortRank == SortRank.Up)
            m_eSortRank = SortRank.Down;
        else if (m_eSortRank == SortRank.Down)
            m_eSortRank = SortRank.Up;

        UpdateSortRank();
        UpdateCitizenList(true);
    }

    /// <summary>
    /// Stores the type and rebuilds the grid; the dropdown's visibility is left as it is.
    /// </summary>
    public void SetSortType(SortType sortType)
    {
        m_eSortType = sortType;
        UpdateSortType();
        UpdateCitizenList(true);
    }

    /// <summary>
    /// Toggles the dropdown by its own active flag, so each call opens or closes it.
    /// </summary>
    public void SortTypeBtn()
    {
        m_pSortTypeList.SetActive(!m_pSortTypeList.activeSelf);
    }

    /// <summary>
    /// Counts the waiting citizens and adds up their banish points for a confirmation popup. No
    /// citizen is removed here; the popup receives the CitizenAllRemove state. With no waiting
    /// citizens both numbers are 0 and the popup still opens.
    /// </summary>
    public void AllRemoveBtn()
    {
        m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        int iCount = 0;
        int iPoint = 0;
        // Uses the same citizen-grade filter as the InComeWait list, so the count matches that
        // list's length.
        for (int i = 0; i < PlayerManager.GetInst().m_lWaitCharacterList.Count; i++)
        {
            if (PlayerManager.GetInst().m_lWaitCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
            {
                iPoint += CharacterManager.GetInst().GetCharacterBanishPoint(PlayerManager.GetInst().m_lWaitCharacterList[i]);
                iCount++;
            }
        }

        m_pLobbyScene.m_pFeedBackPanel.OpenBanishOkCancelPanel(LanguageManager.GetInst().GetText("WAIT_CITIZEN_ALL_KICK", iCount.ToString()),
            LanguageManager.GetInst().GetText("GET_BANISH_POINT", iPoint.ToString()), UI_BanishOkCancel.State.CitizenAllRemove);
    }

    /// <summary>
    /// Hides the panel and the dark backdrop without going back to the panel that opened the list.
    /// </summary>
    public void CloseOnlyPanel()
    {
        m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        m_pLobbyScene.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Like CloseOnlyPanel, but afterwards opens the panel for the current state again.
    /// </summary>
    public void ClosePanel()
    {
        m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        m_pLobbyScene.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);

        // Only Create, Live, Product, ExploreStart and Gate have somewhere to return to. AllShow,
        // ExploreWait, InComeWait, PvP and InfinityTower only close.
        if (m_ePanelState == PanelState.Create)
            m_pLobbyScene.OpenRoomPanel(LobbyScene_RoomPanel.PanelState.Create);
        else if (m_ePanelState == PanelState.Live)
            m_pLobbyScene.OpenRoomPanel(LobbyScene_RoomPanel.PanelState.Live);
        else if (m_ePanelState == PanelState.Product)
            m_pLobbyScene.OpenRoomPanel(LobbyScene_RoomPanel.PanelState.Product);
        else if (m_ePanelState == PanelState.ExploreStart)
            m_pLobbyScene.OpenMapSelectPanel();
        else if (m_ePanelState == PanelState.Gate)
            m_pLobbyScene.OpenRoomPanel(LobbyScene_RoomPanel.PanelState.Gate);
    }
}
