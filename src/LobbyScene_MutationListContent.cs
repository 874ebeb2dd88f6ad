/*
 * A reusable scroll-view cell. UpdateData keeps the data it is handed so that GetCellData can
 * return it. It also writes the held character's name and its start pollution level, after the
 * localized POLLUTION_LEVEL text, to its two child labels.
 */
using UnityEngine;

/// <summary>
/// A mutant list cell: its mutant's name and pollution level.
/// </summary>
public class LobbyScene_MutationListContent : UIReuseScrollViewCell
{
    public enum State
    {
        InComeWait,
        SlotCure,
    }

    public class MutationListItemCellData : IReuseCellData
    {
        public int Index { get; set; }
        public CharacterManager.CharacterOwn m_pCharacterOwn;
        public RoomManager.RoomFloorData m_pSlotData;
        public State m_eListType;
    }

    private MutationListItemCellData m_pCellData;

    public override void UpdateData(IReuseCellData item)
    {
        // The cast throws if the item is another IReuseCellData type. Only m_pCharacterOwn is read
        // here; the slot data and the list type are kept with the cell but not read.
        m_pCellData = (MutationListItemCellData)item;
        transform.Find("Name").GetComponent<UILabel>().text = m_pCellData.m_pCharacterOwn.m_pData.m_strName;
        transform.Find("PollutionLevel").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("POLLUTION_LEVEL") + " " + m_pCellData.m_pCharacterOwn.m_pData.m_iStartPollutionLevel;
    }

    public override IReuseCellData GetCellData()
    {
        return m_pCellData;
    }
}
