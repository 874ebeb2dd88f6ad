/*
 * Keeps the item tables parsed from JSON rows in one lazily made shared instance and answers
 * lookups into them. Each Parse method replaces one list with what SubUtill.ParseTable returns,
 * and each Get method scans one list with Find, returning the first match or null. Suit, mask and
 * bot rows attach to an item by m_iItemId, and grade rows are keyed by type, grade and grade level
 * together. Until the tables are parsed, every lookup returns null.
 */
using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// Item tables: items, the suit, mask and bot data of equipment, and item grades with sell gold.
/// </summary>
public class ItemManager
{
    /// <summary>
    /// ExplorePlay and Snack both equal 1, and Equipment and Pet both equal 4, so either name of a
    /// pair matches the same values.
    /// </summary>
    public static class Type
    {
        public const int ExplorePlay = 1;
        public const int Snack = 1;
        public const int Suit = 2;
        public const int Mask = 3;
        /// <summary>The bot.</summary>
        public const int Equipment = 4;
        public const int Pet = 4;
        public const int Species = 5;
        public const int RandomBox = 6;
        public const int Medicine = 7;
    }

    /// <summary>
    /// Rare and Unique both equal 2, and Uniq and Legend both equal 3.
    /// </summary>
    public static class Grade
    {
        public const int Normal = 1;
        public const int Rare = 2;
        public const int Unique = 2;
        public const int Uniq = 3;
        public const int Legend = 3;
    }

    /// <summary>A held item: its id and count.</summary>
    public class Item
    {
        public int m_iId;
        /// <summary>
        /// InventoryManager.AddItems keeps one Item per id and adds into this count, so it is the
        /// total held of that id.
        /// </summary>
        public int m_iCount;
    }

    /// <summary>
    /// m_iType, m_iGrade and m_iGradeLevel are the same three values GetItemGrade matches to find a
    /// sell gold row.
    /// </summary>
    public class ItemData
    {
        public int m_iId;
        public int m_iType;
        public int m_iGrade;
        public int m_iGradeLevel;
        public string m_strResName;
        public bool m_isSell;
        public bool m_isCollect;
    }

    public class ItemSuitData
    {
        public int m_iItemId;
        public int m_iStr;
        public int m_iDex;
        public int m_iCon;
        public int m_iLuck;
        public int m_iPlusRp;
        public int m_iPlusSpeed;
        public bool m_isSexSharing;
    }

    public class ItemMaskData
    {
        public int m_iItemId;
        public int m_iStr;
        public int m_iDex;
        public int m_iCon;
        public int m_iLuck;
        public int m_iPlusRp;
        public int m_iPlusSpeed;
    }

    public class ItemBotData
    {
        public int m_iItemId;
        public int m_iMissileId;
        public int m_iAttackDamage;
        public float m_fAttackDelay;
        public float m_fDetectRagne;
    }

    public class ItemGradeData
    {
        public int m_iType;
        public int m_iGrade;
        public int m_iGradeLevel;
        public int m_iSellGold;
    }

    public List<ItemData> m_lItemDataList;
    public List<ItemSuitData> m_lItemSuitDataList;
    public List<ItemMaskData> m_lItemMaskDataList;
    public List<ItemBotData> m_lItemBotDataList;
    public List<ItemGradeData> m_lItemGradeDataList;

    private static ItemManager m_pInst;

    public ItemManager()
    {
        m_lItemDataList = new List<ItemData>();
        m_lItemSuitDataList = new List<ItemSuitData>();
        m_lItemMaskDataList = new List<ItemMaskData>();
        m_lItemBotDataList = new List<ItemBotData>();
        m_lItemGradeDataList = new List<ItemGradeData>();
    }

    public static ItemManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new ItemManager();
        return m_pInst;
    }

    /// <summary>
    /// Clears only the shared reference; the next GetInst builds a new instance with empty tables.
    /// </summary>
    public void Destroy()
    {
        m_pInst = null;
    }

    /// <summary>
    /// Each Parse replaces its whole list, so a second call drops the earlier rows rather than
    /// adding to them.
    /// </summary>
    public void ParseItemData(JsonArrayCollection rows) { m_lItemDataList = SubUtill.ParseTable<ItemData>(rows); }
    public void ParseItemSuitData(JsonArrayCollection rows) { m_lItemSuitDataList = SubUtill.ParseTable<ItemSuitData>(rows); }
    public void ParseItemMaskData(JsonArrayCollection rows) { m_lItemMaskDataList = SubUtill.ParseTable<ItemMaskData>(rows); }
    public void ParseItemBotData(JsonArrayCollection rows) { m_lItemBotDataList = SubUtill.ParseTable<ItemBotData>(rows); }
    public void ParseItemGradeData(JsonArrayCollection rows) { m_lItemGradeDataList = SubUtill.ParseTable<ItemGradeData>(rows); }

    public ItemData GetItemData(int id)
    {
        return m_lItemDataList.Find(r => r.m_iId == id);
    }

    public ItemSuitData GetSuitItemDataByItemId(int itemId)
    {
        return m_lItemSuitDataList.Find(r => r.m_iItemId == itemId);
    }

    public ItemMaskData GetMaskItemDataByItemId(int itemId)
    {
        return m_lItemMaskDataList.Find(r => r.m_iItemId == itemId);
    }

    public ItemBotData GetBotItemDataByItemId(int itemId)
    {
        return m_lItemBotDataList.Find(r => r.m_iItemId == itemId);
    }

    /// <summary>
    /// All three keys must match: type 2, grade 3, level 1 finds only a row with exactly those
    /// values, and a missing combination gives null.
    /// </summary>
    public ItemGradeData GetItemGrade(int type, int grade, int gradeLevel)
    {
        return m_lItemGradeDataList.Find(r => r.m_iType == type && r.m_iGrade == grade && r.m_iGradeLevel == gradeLevel);
    }
}
