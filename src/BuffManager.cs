/*
 * Holds the prepare buff table as one list of rows, each carrying both its table data and the
 * count the player holds. Each parse replaces the list whole, and a lookup returns the first row
 * with the id, or null.
 */
using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// Prepare buffs (taken into an explore) and how many of each the player holds.
/// </summary>
public class BuffManager
{
    public class PrepareBuff
    {
        public int m_iId;
        public string m_strResName;
        public int m_iCount;
    }

    public List<PrepareBuff> m_lPrepareBuffList;

    private static BuffManager m_pInst;

    public BuffManager()
    {
        m_lPrepareBuffList = new List<PrepareBuff>();
    }

    public static BuffManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new BuffManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParsePrepareBuffData(JsonArrayCollection rows) { m_lPrepareBuffList = SubUtill.ParseTable<PrepareBuff>(rows); }

    public PrepareBuff GetPrepareBuff(int id)
    {
        return m_lPrepareBuffList.Find(r => r.m_iId == id);
    }

    /// <summary>
    /// Adds to the count stored on the table row itself, so the id must be in the table.
    /// </summary>
    public void AddPrepareBuff(int id, int count)
    {
        GetPrepareBuff(id).m_iCount += count;
    }
}
