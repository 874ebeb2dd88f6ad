using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// Occupation sites and the player's progress on them.
/// </summary>
public class InvasionManager
{
    /// <summary>m_aRewards rows: {reward type (Reward.REWARD_GATE_KEEPER), ref id, count}.</summary>
    public class OccupationData
    {
        public int m_iId;
        public bool m_isUniq;
        public int[,] m_aRewards = new int[0, 3];
        public bool m_isClear;
    }

    public List<OccupationData> m_lOccupationDataList;
    public OccupationData m_pNowSelectOccupation = null;

    /// <summary>The occupation the player is on (from the login); lower ids are cleared.</summary>
    private int m_iNowActiveOccupation = 1;

    private static InvasionManager m_pInst;

    public InvasionManager()
    {
        m_lOccupationDataList = new List<OccupationData>();
    }

    public static InvasionManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new InvasionManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParseOccupationData(JsonArrayCollection rows) { m_lOccupationDataList = SubUtill.ParseTable<OccupationData>(rows); }

    /// <summary>The occupation the player is on; every one before it is cleared.</summary>
    public void SetNowActiveOccupation(int id)
    {
        m_iNowActiveOccupation = id;
        for (int i = 0; i < m_lOccupationDataList.Count; i++)
            m_lOccupationDataList[i].m_isClear = m_lOccupationDataList[i].m_iId < id;
    }

    public int GetNowActiveOccupation()
    {
        return m_iNowActiveOccupation;
    }

    public OccupationData GetOccupationData(int id)
    {
        return m_lOccupationDataList.Find(r => r.m_iId == id);
    }
}
