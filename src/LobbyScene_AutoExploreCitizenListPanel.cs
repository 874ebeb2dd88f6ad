/*
 * Shows a lobby panel that lists the player's citizens who qualify for an auto-explore or
 * challenge-explore run, plus icons for the jobs the current theme or map accepts. OpenPanel sets
 * the mode, optionally resets sorting, refreshes the sort button labels and then calls
 * UpdateCitizenList. UpdateCitizenList rebuilds the job icon row, filters PlayerManager's
 * character list into a reused temporary list, sorts it with CitizenListSort and feeds it to the
 * reuse grid. The sort buttons change m_eSortType or m_eSortRank and rebuild the list. ClosePanel
 * hides the panel and reopens the lobby panel that matches the mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyScene_AutoExploreCitizenListPanel : MonoBehaviour
{
	public enum PanelState
	{
		AutoExploreAlram = 0,
		AutoExploreMapSelect,
		ChallengeExplore
	}

	public enum SortRank
	{
		Up = 0,
		Down
	}

	public enum SortType
	{
		Level = 1,
		Name,
		Job,
		State,
		Happiness,
		Ability
	}
	
	/// <summary>
	/// Chooses which filter UpdateCitizenList applies, which cell type the rows use, and which
	/// lobby panel ClosePanel returns to.
	/// </summary>
	PanelState m_ePanelState = PanelState.AutoExploreAlram;

	SortType m_eSortType;
	SortRank m_eSortRank = SortRank.Up;
	
	LobbyScene_Controller m_pLobbyScene = null;

	public UIReuseGrid m_pReuseGrid;

	public GameObject m_pSortTypeList;

	public UIGrid m_pJobGrid;
	public GameObject m_pJobContent;


    LobbyScene_CitizenListContent.State m_eCitizenListContentType;
    /// <summary>
    /// Reused between refreshes; UpdateCitizenList clears it first, so it only ever holds the
    /// current filter's result.
    /// </summary>
    List<CharacterManager.CharacterOwn> m_lTempCitizenList = new List<CharacterManager.CharacterOwn>();


	///////////////////////////////////////////////////////////////////
	// Auto Explore List
	///////////////////////////////////////////////////////////////////
	public void OpenPanel(PanelState state, bool isInit)
	{
		// The scene controller is looked up by object name on every open and close instead of
		// being cached once.
		m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		m_ePanelState = state;
		gameObject.SetActive(true);

		m_pSortTypeList.SetActive(false);

		// When isInit is false the previous sort type and rank are kept, so reopening the panel
		// preserves the player's sort choice.
		if(isInit == true)
		{
			m_eSortType = SortType.Level;
			m_eSortRank = SortRank.Up;
		}


		UpdateSortType();
		UpdateSortRank();

		// isInit doubles as the reposition flag, so only a first open rebuilds the grid cells; a
		// plain reopen only refreshes the existing cells.
		UpdateCitizenList(isInit);
	}

	public PanelState GetPanelState()
	{
		return m_ePanelState;
	}

	public void SetPanelState(PanelState state)
	{
		m_ePanelState = state;
	}

	public void UpdateCitizenList(bool isReposition)
	{
        m_lTempCitizenList.Clear();

        // The count is read once up front and index 0 is removed each pass; this works because
        // DestroyImmediate detaches the child at once, whereas a deferred Destroy would leave
        // index 0 in place.
        int size = m_pJobGrid.transform.childCount;
        for (int i = 0; i < size; ++i)
        {
            Transform obj = m_pJobGrid.transform.GetChild(0);
            DestroyImmediate(obj.gameObject);
        }

        // Only the challenge branch below turns the empty label back on; the auto-explore modes
        // leave it hidden even when no citizen qualifies.
        transform.Find("Empty").gameObject.SetActive(false);
        if (m_ePanelState == PanelState.AutoExploreAlram || m_ePanelState == PanelState.AutoExploreMapSelect)
        {
            for (int i = 0; i < MapManager.GetInst().GetNowSelectThema().m_aAEJobIds.Length; i++)
            {
                GameObject addObj = NGUITools.AddChild(m_pJobGrid.gameObject, m_pJobContent);

                // Icon sprite and label key are both built from the job id, e.g. id 3 gives sprite
                // "lobby_icon_facilities_3" and text key "JOB_3".
                addObj.GetComponent<UISprite>().spriteName = "lobby_icon_facilities_" + MapManager.GetInst().GetNowSelectThema().m_aAEJobIds[i];
                addObj.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("JOB_" + MapManager.GetInst().GetNowSelectThema().m_aAEJobIds[i]);

                addObj.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            }
            m_pJobGrid.GetComponent<UIGrid>().Reposition();

            for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; ++i)
            {
                // Auto-explore candidates must be citizen grade, have a wait type of 0, and hold
                // one of the theme's auto-explore job ids.
                if (PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN
                    && PlayerManager.GetInst().m_lCharacterList[i].m_iExploreWaitType == 0)
                {
                    bool isAdd = false;
                    for (int j = 0; j < MapManager.GetInst().GetNowSelectThema().m_aAEJobIds.Length; j++)
                    {
                        if (PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iJobId == MapManager.GetInst().GetNowSelectThema().m_aAEJobIds[j])
                        {
                            isAdd = true;
                            break;
                        }
                    }

                    if (isAdd == false)
                        continue;

                    m_lTempCitizenList.Add(PlayerManager.GetInst().m_lCharacterList[i]);
                }
            }

            if (m_ePanelState == PanelState.AutoExploreAlram)
                m_eCitizenListContentType = LobbyScene_CitizenListContent.State.AutoExploreAlram;
            else if (m_ePanelState == PanelState.AutoExploreMapSelect)
                m_eCitizenListContentType = LobbyScene_CitizenListContent.State.AutoExploreMapSelect;
        }
        // 챌린지 탐험 조건으로 추가.
        else if (m_ePanelState == PanelState.ChallengeExplore)
        {
            for (int i = 0; i < MapManager.GetInst().GetNowSelectMap().m_aChallengeJob.Length; i++)
            {
                GameObject addObj = NGUITools.AddChild(m_pJobGrid.gameObject, m_pJobContent);

                addObj.GetComponent<UISprite>().spriteName = "lobby_icon_facilities_" + MapManager.GetInst().GetNowSelectMap().m_aChallengeJob[i];
                addObj.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("JOB_" + MapManager.GetInst().GetNowSelectMap().m_aChallengeJob[i]);

                addObj.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            }
            m_pJobGrid.GetComponent<UIGrid>().Reposition();

            for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; ++i)
            {
                // Challenge candidates pass every check below: citizen grade, wait type 0, not
                // placed in a room of type 5, not already auto-exploring, a job in the map's
                // challenge job list, and a level, derived from experience, at least the map's
                // level.
                CharacterManager.CharacterOwn pOwn = PlayerManager.GetInst().m_lCharacterList[i];

                if (pOwn.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
                {
                    bool isAdd = true;
                    if(pOwn.m_iExploreWaitType != 0)
                    {
                        isAdd = false;
                    }
		            if (RoomManager.GetInst().GetIsCharacterFloorData(pOwn.m_iId) != null)		// 현재 있는 방 자리 확인.
		            {
                        RoomManager.RoomFloorData roomfloor = RoomManager.GetInst().GetIsCharacterFloorData(pOwn.m_iId);
                        if (RoomManager.GetInst().GetRoomData(roomfloor.m_iShelterRoomId).m_iType == 5)    // 투기장은 탐험대에 넣지 할수 없다.
                        {
                            isAdd = false;
                        }
		            }
                    if (MapManager.GetInst().IsAutoExploreCharacter(pOwn.m_iId) == true)
                    {
                        isAdd = false;
                    }

                    bool isAddJob = false;
                    for (int j = 0; j < MapManager.GetInst().GetNowSelectMap().m_aChallengeJob.Length; j++)
                    {
                        if(PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iJobId == MapManager.GetInst().GetNowSelectMap().m_aChallengeJob[j])
                        {
                            isAddJob = true;
                            break;
                        }
                    }

                    if(isAddJob == false)
                    {
                        isAdd = false;
                    }
                    
                    // 레벨 조건
                    if (MapManager.GetInst().GetNowSelectMap().m_iLevel <= CharacterManager.GetInst().GetCitizenLevelByExp(pOwn.GetExp()) && isAdd == true)
                    {
                        m_lTempCitizenList.Add(pOwn);
                    }
                }
            }
            if (m_lTempCitizenList.Count == 0)
            {
                transform.Find("Empty").gameObject.SetActive(true);
                transform.Find("Empty").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("CITIZEN_ENTRY_EMPTY_EXPLORE");
            }

            m_eCitizenListContentType = LobbyScene_CitizenListContent.State.ChallengeExplore;
        }


		CitizenListSort();

		// A full rebuild is needed whenever the list contents or order change, which is why both
		// sort handlers pass true.
		if(isReposition == true)
		{
			m_pReuseGrid.ClearItem(true);
			for(int i = 0 ; i < m_lTempCitizenList.Count;i++)
			{
				// Each cell carries its list index, the character and the list type, so the
				// content row knows which mode it is drawn for.
				LobbyScene_CitizenListContent.CitizenListItemCellData cellData = new LobbyScene_CitizenListContent.CitizenListItemCellData();
				cellData.Index = i;
				cellData.m_pCharacterOwn = m_lTempCitizenList[i];
				cellData.m_pSlotData = null;
                cellData.m_eListType = m_eCitizenListContentType;

				m_pReuseGrid.AddItem(cellData,false);
			}

			m_pReuseGrid.UpdateAllCellData();	
		}
		else
		{
			// Existing cells re-read their own stored cell data; the freshly filtered and sorted
			// list is not handed to them on this path.
			for (int i = 0; i < m_pReuseGrid.transform.childCount; i++)
			{
				LobbyScene_CitizenListContent content = m_pReuseGrid.transform.GetChild(i).GetComponent<LobbyScene_CitizenListContent>();
				content.UpdateData(content.GetCellData());
			}
		}
	}

	void CitizenListSort()
	{
		// Up maps to -1, so "greater" elements return -1 and come first: with Up, experience 30
		// sorts before 10, and with Down, 10 comes first.
		int sort = 1;
		if(m_eSortRank == SortRank.Up)
			sort = -1;

		if(m_eSortType == SortType.Level)
		{
			m_lTempCitizenList.Sort
			(
				delegate( CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B )
				{ 
					// Ordering uses raw experience rather than a computed level, so two citizens
					// of the same level can still differ in order.
					if(A.GetExp() > B.GetExp())
						return sort;
					else if(A.GetExp() < B.GetExp())
						return -sort;

					return 0;
				} 
			);
		}
		else if(m_eSortType == SortType.Name)
		{
			m_lTempCitizenList.Sort
			(
				delegate( CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B )
				{ 
					// Name ordering follows the same rule by swapping operands: Down (sort 1) is
					// ascending by string comparison, Up is descending.
					if(sort == 1)
						return A.m_pData.m_strName.CompareTo(B.m_pData.m_strName);		

					return B.m_pData.m_strName.CompareTo(A.m_pData.m_strName);		
				} 
			);
		}
		else if(m_eSortType == SortType.Job)
		{
			m_lTempCitizenList.Sort
			(
				delegate( CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B )
				{ 
					if(A.m_pData.m_iJobId > B.m_pData.m_iJobId)
						return sort;
					else if(A.m_pData.m_iJobId < B.m_pData.m_iJobId)
						return -sort;
					return 0;		
				} 
			);
		}
		else if(m_eSortType == SortType.State)
		{
			m_lTempCitizenList.Sort
			(
				delegate( CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B )
				{ 
					// This comparison is inverted against the others, so with Up the lower state
					// rank comes first.
					if(CharacterManager.GetInst().GetNowCharacterStateRank(A) < CharacterManager.GetInst().GetNowCharacterStateRank(B))
						return sort;
					else if(CharacterManager.GetInst().GetNowCharacterStateRank(A) > CharacterManager.GetInst().GetNowCharacterStateRank(B))
						return -sort;
					return 0;				
				} 
			);
		}
		else if(m_eSortType == SortType.Happiness)
		{
			m_lTempCitizenList.Sort
			(
				delegate( CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B )
				{ 
					if(CharacterManager.GetInst().GetNowHappinessRate(A) > CharacterManager.GetInst().GetNowHappinessRate(B))
						return sort;
					else if(CharacterManager.GetInst().GetNowHappinessRate(A) < CharacterManager.GetInst().GetNowHappinessRate(B))
						return -sort;
					return 0;					
				} 
			);
		}
		else if(m_eSortType == SortType.Ability)
		{
			m_lTempCitizenList.Sort
			(
				delegate( CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B )
				{ 
					// Ability is the plain sum of constitution, dexterity, strength and luck; with
					// Up a citizen totalling 40 sorts before one totalling 32.
					int sumA = (A.GetCon() + A.GetDex() + A.GetStr() + A.GetLuck());
					int sumB = (B.GetCon() + B.GetDex() + B.GetStr() + B.GetLuck());

					if(sumA > sumB)
						return sort;
					else if(sumA < sumB)
						return -sort;
					return 0;			
				} 
			);
		}
	}

	
	public void UpdateSortRank()
	{
		// Only the button's normal sprite and label change here; the list itself is resorted by
		// the caller.
		if(m_eSortRank == SortRank.Up)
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

	public void UpdateSortType()
	{
		string text = string.Empty;
		if(m_eSortType == SortType.Level)
		{
			// The text key is the enum name in upper case, e.g. SortType.Happiness looks up
			// "HAPPINESS".
			text = LanguageManager.GetInst().GetText(SortType.Level.ToString().ToUpper());
		}
		else if(m_eSortType == SortType.Name)
		{
			text = LanguageManager.GetInst().GetText(SortType.Name.ToString().ToUpper());
		}
		else if(m_eSortType == SortType.Job)
		{
			text = LanguageManager.GetInst().GetText(SortType.Job.ToString().ToUpper());
		}
		else if(m_eSortType == SortType.State)
		{
			text = LanguageManager.GetInst().GetText(SortType.State.ToString().ToUpper());
		}
		else if(m_eSortType == SortType.Happiness)
		{
			text = LanguageManager.GetInst().GetText(SortType.Happiness.ToString().ToUpper());
		}
		else if(m_eSortType == SortType.Ability)
		{
			text = LanguageManager.GetInst().GetText(SortType.Ability.ToString().ToUpper());
		}
		
		// If m_eSortType matches no branch the label is set to an empty string.
		transform.Find("SortListBtn/Label").GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// Toggles between Up and Down, updates the button look, then rebuilds the grid so the new
	/// order is shown.
	/// </summary>
	public void UpdateSortRankBtn()
	{
		if(m_eSortRank == SortRank.Up)
		{
			m_eSortRank = SortRank.Down;
		}
		else if(m_eSortRank == SortRank.Down)
		{
			m_eSortRank = SortRank.Up;
		}

		UpdateSortRank();

		UpdateCitizenList(true);
	}

	public void SetSortType(SortType sortType)
	{
		// Only the label and list refresh here; the sort type dropdown is left as it is.
		m_eSortType = sortType;
		UpdateSortType();
		
		UpdateCitizenList(true);		
	}

	public void SortTypeBtn()
	{
		// Toggles the sort type dropdown; OpenPanel always starts with it hidden.
		m_pSortTypeList.SetActive(!m_pSortTypeList.activeSelf);
	}

	/// <summary>
	/// Hides the panel and the dimmed background without opening any other lobby panel.
	/// </summary>
	public void CloseOnlyPanel()
	{
		m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		m_pLobbyScene.m_pBlackBG.SetActive(false);
		gameObject.SetActive(false);
	}

	public void ClosePanel()
	{
		m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
		
		m_pLobbyScene.m_pBlackBG.SetActive(false);
		gameObject.SetActive(false);

		// Map select mode and challenge mode both return to the map select panel, while the alarm
		// mode returns to the auto-explore list.
		if (m_ePanelState == PanelState.AutoExploreMapSelect)
			m_pLobbyScene.OpenMapSelectPanel();
		else if (m_ePanelState == PanelState.AutoExploreAlram)
			m_pLobbyScene.OpenAutoExploreListPanel();
        else if (m_ePanelState == PanelState.ChallengeExplore)
            m_pLobbyScene.OpenMapSelectPanel();
    }
}
