/*
 * Keeps the shop's sale rows in one lazily created instance. The boot's table load hands the
 * MarketSale rows to ParseMarketSaleData, and GetMarketSaleData then looks an entry up by its id.
 */
using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// The shop's sale entries.
/// </summary>
public class MarketManager
{
    /// <summary>
    /// m_iBuyType 1 in-app, 2 ruby, 3 gold; m_iProductType 1 timed (m_iProductTypeValue1: its end in
    /// server seconds, 0 none), 2 one purchase only.
    /// </summary>
    public class MarketSaleData
    {
        public int m_iId;
        public int m_iGrade;
        public int m_iBuyType;
        public string m_strPrice;
        public string m_strAosPrice;
        public string m_strInAppName;
        public string m_strImgName;
        public bool m_isHot;
        public int m_iBouns;
        public int m_iProductType;
        public int m_iProductTypeValue1;
        public int m_iRewardType;
    }

    public List<MarketSaleData> m_lMarketSaleDataList;

    private static MarketManager m_pInst;

    public MarketManager()
    {
        m_lMarketSaleDataList = new List<MarketSaleData>();
    }

    public static MarketManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new MarketManager();
        return m_pInst;
    }

    public void Destroy()
    {
        // Only the static reference is dropped, so the next GetInst builds an empty manager whose
        // table must be parsed again.
        m_pInst = null;
    }

    /// <summary>
    /// Each row key fills the field of the same name. The list is replaced rather than appended to,
    /// so a second parse keeps only the new rows.
    /// </summary>
    public void ParseMarketSaleData(JsonArrayCollection rows) { m_lMarketSaleDataList = SubUtill.ParseTable<MarketSaleData>(rows); }

    public MarketSaleData GetMarketSaleData(int id)
    {
        // Find gives the first row with that id, or null when no row has it.
        return m_lMarketSaleDataList.Find(r => r.m_iId == id);
    }
}
