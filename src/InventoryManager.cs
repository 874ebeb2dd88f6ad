using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// Inventory sizes per level and the items the player holds.
/// </summary>
public class InventoryManager
{
    /// <summary>m_iCount is the number of slots at m_iLevel.</summary>
    public class InventoryData
    {
        public int m_iLevel;
        public int m_iCount;
    }

    public List<InventoryData> m_lInventoryDataList;
    public List<ItemManager.Item> m_lItemInventory;
    public int m_iNowInventoryLevel = 1;

    private static InventoryManager m_pInst;

    public InventoryManager()
    {
        m_lInventoryDataList = new List<InventoryData>();
        m_lItemInventory = new List<ItemManager.Item>();
    }

    public static InventoryManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new InventoryManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParseInventoryData(JsonArrayCollection rows) { m_lInventoryDataList = SubUtill.ParseTable<InventoryData>(rows); }

    /// <summary>The held items from the login answer: {id, cnt} each.</summary>
    public void ParseItemInventory(JsonArrayCollection items)
    {
        m_lItemInventory.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            JsonObjectCollection item = (JsonObjectCollection)items[i];
            AddItems(SubUtill.ParseInt(item, "id"), SubUtill.ParseInt(item, "cnt"));
        }
    }

    public InventoryData GetInventoryData(int level)
    {
        return m_lInventoryDataList.Find(r => r.m_iLevel == level);
    }

    /// <summary>The slots in use: one a held item.</summary>
    public int GetNowItemCount()
    {
        return m_lItemInventory.Count;
    }

    /// <summary>Adds to the held item of that id, or holds a new one.</summary>
    public void AddItems(int id, int count)
    {
        ItemManager.Item item = m_lItemInventory.Find(r => r.m_iId == id);
        if (item != null)
            item.m_iCount += count;
        else
            m_lItemInventory.Add(new ItemManager.Item() { m_iId = id, m_iCount = count });
    }
}
