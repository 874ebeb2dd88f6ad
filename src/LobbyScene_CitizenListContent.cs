/*
 * Fills one reused scroll-view cell with a citizen's name and level, and on a click in the two
 * auto-explore list types sends that citizen to auto explore. UpdateData keeps the cell data it is
 * handed, so OnClick later reads the citizen and the list type from it. The click closes the
 * auto-explore citizen list, builds a one-entry request pairing the citizen's id with MapManager's
 * selected thema, and passes it to the lobby's web request.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A citizen list cell: its citizen's name and level. In the auto-explore states a click puts the
/// citizen on the selected thema's auto explore.
/// </summary>
public class LobbyScene_CitizenListContent : UIReuseScrollViewCell
{
    public enum State
    {
        Normal,
        SlotPlace,
        Explore,
        ExploreWait,
        InComeWait,
        PvP,
        InfinityTower,
        AutoExploreAlram,
        AutoExploreMapSelect,
        ChallengeExplore,
    }

    public class CitizenListItemCellData : IReuseCellData
    {
        public int Index { get; set; }
        public CharacterManager.CharacterOwn m_pCharacterOwn;
        public RoomManager.RoomFloorData m_pSlotData;
        public State m_eListType;
    }

    private CitizenListItemCellData m_pCellData;

    public override void UpdateData(IReuseCellData item)
    {
        m_pCellData = (CitizenListItemCellData)item;
        CharacterManager.CharacterOwn own = m_pCellData.m_pCharacterOwn;
        transform.Find("Name").GetComponent<UILabel>().text = own.m_pData.m_strName;
        // The level is worked out from experience on each update, not stored in the cell.
        transform.Find("Level").GetComponent<UILabel>().text = "Lv." + CharacterManager.GetInst().GetCitizenLevelByExp(own.GetExp());
    }

    public override IReuseCellData GetCellData()
    {
        return m_pCellData;
    }

    public void OnClick()
    {
        // Clicks in every other list type do nothing.
        if (m_pCellData.m_eListType != State.AutoExploreAlram && m_pCellData.m_eListType != State.AutoExploreMapSelect)
            return;

        LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        pLobbyScene.m_pAutoExploreCitizenListPanel.GetComponent<LobbyScene_AutoExploreCitizenListPanel>().CloseOnlyPanel();

        List<MapManager.AutoExploreInfo> infoList = new List<MapManager.AutoExploreInfo>();
        MapManager.AutoExploreInfo info = new MapManager.AutoExploreInfo();
        // The owned citizen's m_iId serves as the request's character serial.
        info.m_iCharacterSrl = m_pCellData.m_pCharacterOwn.m_iId;
        info.m_iThemaId = MapManager.GetInst().GetNowSelectThema().m_iId;
        infoList.Add(info);
        // Mode 1 goes back to map select, mode 2 to the auto-explore list.
        pLobbyScene.m_pLobbyWebRequest.AutoExploreUpdate(infoList, m_pCellData.m_eListType == State.AutoExploreMapSelect ? 1 : 2);
    }
}
