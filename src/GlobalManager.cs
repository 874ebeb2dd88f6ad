using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// The game's constants (Const table), read as text.
/// </summary>
public class GlobalManager
{
    public class ConstData
    {
        public string m_strKey;
        public string m_strValue;
    }

    public List<ConstData> m_lConstDataList;

    private static GlobalManager m_pInst;

    public GlobalManager()
    {
        m_lConstDataList = new List<ConstData>();
    }

    public static GlobalManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new GlobalManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParseConstData(JsonArrayCollection rows)
    {
        m_lConstDataList = SubUtill.ParseTable<ConstData>(rows);
    }

    /// <summary>The text of a constant, or null when the table lacks it.</summary>
    public string GetConstValue(string key)
    {
        for (int i = 0; i < m_lConstDataList.Count; i++)
        {
            if (m_lConstDataList[i].m_strKey == key)
                return m_lConstDataList[i].m_strValue;
        }
        return null;
    }
}
