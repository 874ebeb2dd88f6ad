/*
 * Shows the player's CITIZEN-grade characters with group totals and sort controls, plus buttons
 * for fuel charge, all-RP cure and a guide. OpenPanel always resets the sort to AP, Up, then fills
 * the group info, the sort labels and the list. Each change of sort rank or type re-sorts the list
 * and rebuilds the grid by destroying the old content objects and instantiating new ones. The
 * stored PanelState only matters when closing. The scene controller is looked up by name in each
 * action instead of being cached.
 */
using UnityEngine;
using System.Collections.Generic;
using ChemiJson;

public class LobbyScene_OccuaptionCitizenPanel : MonoBehaviour
{
    /// <summary>
    /// Within this file only OccuaptionSelect changes behaviour: it makes ClosePanel reopen the
    /// occupation panel.
    /// </summary>
    public enum PanelState { Normal, OccuaptionSelect, OccuaptionInfo }
    /// <summary>
    /// UpdateSortType writes these identifiers directly into the label, so they are shown as "AP",
    /// "DP" and "Level".
    /// </summary>
    public enum SortType { AP, DP, Level }
    public enum SortRank { Up, Down }

    /// <summary>
    /// Prefab instantiated once per citizen under m_pCitizenGrid on every rebuild.
    /// </summary>
    public GameObject m_pCitizenContent;
    public GameObject m_pSortTypeList;
    public UIGrid m_pCitizenGrid;

    PanelState m_ePanelState;

    SortType m_eSortType;
    SortRank m_eSortRank;

    /// <summary>
    /// Cleared and refilled from the character list on each UpdateCitizenList, then sorted in
    /// place.
    /// </summary>
    List<CharacterManager.CharacterOwn> m_lTempCitizenList = new List<CharacterManager.CharacterOwn>();

    /// <summary>
    /// Unlike the mutation panel, there is no flag to keep the previous sort: every open resets it.
    /// </summary>
    public void OpenPanel(PanelState state)
    {
        m_ePanelState = state;

        gameObject.SetActive(true);
        m_pSortTypeList.SetActive(false);

        m_eSortType = SortType.AP;
        m_eSortRank = SortRank.Up;

        UpdateMyGroupInfo();
        UpdateSortRank();
        UpdateSortType();
        UpdateCitizenList();
    }

    /// <summary>
    /// Sums AP, current DP and max DP over all citizens. For example, citizens at DP 40/50 and
    /// 30/50 show "70 / 100". With no citizens both labels show zeros.
    /// </summary>
    public void UpdateMyGroupInfo()
    {
        transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_MY_GROUP_NAME", PlayerManager.GetInst().GetNickName());

        int ap = 0;
        int dp = 0;
        int maxDp = 0;

        for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
        {
            if (PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
            {
                ap = ap + CharacterManager.GetInst().GetCharacterAp(PlayerManager.GetInst().m_lCharacterList[i]);
                dp = dp + CharacterManager.GetInst().GetCharacterNowDp(PlayerManager.GetInst().m_lCharacterList[i]);
                maxDp = maxDp + CharacterManager.GetInst().GetCharacterMaxDp(PlayerManager.GetInst().m_lCharacterList[i]);
            }
        }

        transform.Find("MyGroupAp").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_AP", ap + "");
        transform.Find("MyGroupDp").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_DP", dp + " / " + maxDp);

        // The fuel value follows a literal ": " prefix.
        transform.Find("Fuel").GetComponent<UILabel>().text = ": " + PlayerManager.GetInst().GetFuel();
    }

    public void UpdateSortRank()
    {
        if (m_eSortRank == LobbyScene_OccuaptionCitizenPanel.SortRank.Up)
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
        transform.Find("NowSortType").GetComponent<UILabel>().text = m_eSortType.ToString();
    }

    /// <summary>
    /// Toggles the rank, then re-sorts and rebuilds the grid. Group totals are not recomputed.
    /// </summary>
    public void UpdateSortRankBtn()
    {
        if (m_eSortRank == LobbyScene_OccuaptionCitizenPanel.SortRank.Up)
        {
            m_eSortRank = LobbyScene_OccuaptionCitizenPanel.SortRank.Down;
        }
        else if (m_eSortRank == LobbyScene_OccuaptionCitizenPanel.SortRank.Down)
        {
            m_eSortRank = LobbyScene_OccuaptionCitizenPanel.SortRank.Up;
        }

        UpdateSortRank();
        UpdateCitizenList();
    }

    public void SetSortType(LobbyScene_OccuaptionCitizenPanel.SortType sortType)
    {
        m_eSortType = sortType;

        UpdateSortType();
        UpdateCitizenList();
    }

    public void SortTypeBtn()
    {
        m_pSortTypeList.SetActive(!m_pSortTypeList.activeSelf);
    }

    /// <summary>
    /// Rebuilds from scratch each time: filter, sort, destroy the old cells, instantiate one
    /// content per citizen, then lay them out.
    /// </summary>
    public void UpdateCitizenList()
    {
        m_lTempCitizenList.Clear();

        for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
        {
            if (PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
            {
                m_lTempCitizenList.Add(PlayerManager.GetInst().m_lCharacterList[i]);
            }
        }

        CitizenListSort();

        // The count is captured first and child 0 is removed on each pass. DestroyImmediate
        // detaches the child at once, so index 0 is always the next remaining child. Indexing by i
        // would skip every other child, and a deferred Destroy would leave the old cells in the
        // grid during Reposition.
        int childCount = m_pCitizenGrid.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = m_pCitizenGrid.transform.GetChild(0);
            DestroyImmediate(child.gameObject);
        }

        for (int i = 0; i < m_lTempCitizenList.Count; i++)
        {
            // NGUITools.AddChild instantiates the prefab under the grid. Init then binds it to the
            // citizen at the same sorted position.
            GameObject citizenContent = NGUITools.AddChild(m_pCitizenGrid.gameObject, m_pCitizenContent);
            citizenContent.GetComponent<LobbyScene_OccuaptionCitizenContent>().Init(m_lTempCitizenList[i]);
        }

        // Lays the children out in sibling order, which is the sorted order.
        m_pCitizenGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Same sign rule as the mutation panel: Up gives -1, so larger AP, DP or level comes first.
    /// For example, AP 80 and 50 under Up order as 80, 50. The values are recomputed through
    /// CharacterManager on each comparison.
    /// </summary>
    void CitizenListSort()
    {
        int sort = 1;
        if (m_eSortRank == SortRank.Up)
            sort = -1;
        else if (m_eSortRank == SortRank.Down)
            sort = 1;

        if (m_eSortType == LobbyScene_OccuaptionCitizenPanel.SortType.AP)
        {
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (CharacterManager.GetInst().GetCharacterAp(A) > CharacterManager.GetInst().GetCharacterAp(B))
                    return sort;
                else if (CharacterManager.GetInst().GetCharacterAp(A) < CharacterManager.GetInst().GetCharacterAp(B))
                    return -sort;
                else
                    return 0;
            });
        }
        else if (m_eSortType == SortType.DP)
        {
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                if (CharacterManager.GetInst().GetCharacterNowDp(A) > CharacterManager.GetInst().GetCharacterNowDp(B))
                    return sort;
                else if (CharacterManager.GetInst().GetCharacterNowDp(A) < CharacterManager.GetInst().GetCharacterNowDp(B))
                    return -sort;
                else
                    return 0;
            });
        }
        else if (m_eSortType == SortType.Level)
        {
            m_lTempCitizenList.Sort(delegate (CharacterManager.CharacterOwn A, CharacterManager.CharacterOwn B)
            {
                // Level is derived from experience at compare time, not read from a stored field.
                if (CharacterManager.GetInst().GetCitizenLevelByExp(A.GetExp()) > CharacterManager.GetInst().GetCitizenLevelByExp(B.GetExp()))
                    return sort;
                else if (CharacterManager.GetInst().GetCitizenLevelByExp(A.GetExp()) < CharacterManager.GetInst().GetCitizenLevelByExp(B.GetExp()))
                    return -sort;
                else
                    return 0;
            });
        }
    }

    /// <summary>
    /// Hides the black background and the panel without the occupation-panel follow-up that
    /// ClosePanel adds.
    /// </summary>
    public void OnlyClosePanel()
    {
        LobbyScene_Controller lobbyMainController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        lobbyMainController.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// In OccuaptionSelect mode, closing returns to the occupation panel. In other modes the panel
    /// just hides.
    /// </summary>
    public void ClosePanel()
    {
        LobbyScene_Controller lobbyMainController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        lobbyMainController.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);

        if (m_ePanelState == PanelState.OccuaptionSelect)
        {
            lobbyMainController.OpenOccupationPanel();
        }
    }

    public PanelState GetPanelState()
    {
        return m_ePanelState;
    }

    /// <summary>
    /// Closes through OnlyClosePanel so the occupation panel is not reopened. It then opens the
    /// inventory filtered to fuel and passes OccupationCitizenList as its panel state.
    /// </summary>
    public void FuelChargeBtn()
    {
        OnlyClosePanel();

        LobbyScene_Controller lobbyMainController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        lobbyMainController.OpenItemListPanel(true, LobbyScene_InventoryPanel.Type.Fuel, LobbyScene_InventoryPanel.PanelState.OccupationCitizenList);
    }

    /// <summary>
    /// Totals the gold needed to refill RP for every citizen not on auto-explore: (max RP − current
    /// RP) × the per-level cure gold. For example, max 10, current 6 and 5 gold per point adds 20.
    /// A nonzero total opens an OK/Cancel prompt carrying it under the "gold" key. A zero total
    /// opens a plain notice instead. No gold is spent here.
    /// </summary>
    public void AllRpCureBtn()
    {
        int needGold = 0;

        for (int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
        {
            if (PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
            {
                // Characters on auto-explore are left out of the cost entirely, even if their RP
                // is below max.
                if (MapManager.GetInst().IsAutoExploreCharacter(PlayerManager.GetInst().m_lCharacterList[i].m_iId) == true)
                    continue;

                int maxRp = CharacterManager.GetInst().GetMaxRp(PlayerManager.GetInst().m_lCharacterList[i]);
                int nowRp = PlayerManager.GetInst().m_lCharacterList[i].m_iRp;

                if (nowRp < maxRp)
                {
                    int rpCureGold = CharacterManager.GetInst().GetCitizenLevelData(CharacterManager.GetInst().GetCitizenLevelByExp(PlayerManager.GetInst().m_lCharacterList[i].GetExp())).m_iRpCureGold;

                    needGold = needGold + (maxRp - nowRp) * rpCureGold;
                }
            }
        }

        LobbyScene_Controller lobbyMainController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        if (needGold != 0)
        {
            JsonObjectCollection param = new JsonObjectCollection();
            param.Add(new JsonNumericValue("gold", needGold));

            lobbyMainController.OpenOkCancelPanel(LanguageManager.GetInst().GetText("RP_CURE_ALL", needGold.ToString()), UI_OkCancel.State.AllRpCureOccupationCitizenListPanel, true, param);
        }
        else
        {
            lobbyMainController.OpenOkPanel(LanguageManager.GetInst().GetText("RP_CURE_NOT_EXIST"), UI_Ok.State.Normal);
        }
    }

    /// <summary>
    /// Hides the panel the same way OnlyClosePanel does, then opens guide entry 10 with this
    /// panel's list state.
    /// </summary>
    public void DirectGuideBtn()
    {
        LobbyScene_Controller lobbyMainController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        lobbyMainController.m_pBlackBG.SetActive(false);
        gameObject.SetActive(false);

        lobbyMainController.OpenGuidePanel(GuideManager.GetInst().GetGuideData(10), LobbyScene_GuidePanel.PanelState.OccupationCitizenList);
    }
}
