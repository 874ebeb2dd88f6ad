/*
 * Holds the guide and guide-step tables as two lists, each replaced whole when parsed through
 * SubUtill.ParseTable. GetInst makes the instance held in m_pInst on first use and Destroy clears
 * it, so the next GetInst starts with empty lists.
 */
using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// Guides (help pages) and the guide mission steps.
/// </summary>
public class GuideManager
{
    public class GuideData
    {
        public int m_iId;
    }

    /// <summary>A guide mission step; m_iRewardType 1 gold, 2 ruby.</summary>
    public class GuideStepData
    {
        public int m_iId;
        public int m_iRewardType;
        public int m_iRewardValue;
    }

    public List<GuideData> m_lGuideDataList;
    public List<GuideStepData> m_lGuideStepDataList;

    private static GuideManager m_pInst;

    public GuideManager()
    {
        m_lGuideDataList = new List<GuideData>();
        m_lGuideStepDataList = new List<GuideStepData>();
    }

    public static GuideManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new GuideManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParseGuideData(JsonArrayCollection rows) { m_lGuideDataList = SubUtill.ParseTable<GuideData>(rows); }
    public void ParseGuideStepData(JsonArrayCollection rows) { m_lGuideStepDataList = SubUtill.ParseTable<GuideStepData>(rows); }

    /// <summary>
    /// Returns the first guide row with the id, or null when none has it.
    /// </summary>
    public GuideData GetGuideData(int id)
    {
        return m_lGuideDataList.Find(r => r.m_iId == id);
    }
}
