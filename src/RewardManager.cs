/*
 * Turns a JSON reward list into RewardData records and applies the reward kinds that have
 * handlers. Prepare buffs go to BuffManager, items to InventoryManager, and characters to the
 * player's waiting list via CharacterManager. Received items and named characters are queued in
 * list_Get. NewCollectionAdd later drains that queue and sets the collected flags on citizen named
 * data and related items. The class also holds lookup tables for package contents, gacha entries
 * and PvP rank rewards, and a single static instance is created lazily by GetInst and dropped by
 * Destroy.
 */
using ChemiJson;
using System.Collections.Generic;
using UnityEngine;

public class RewardManager
{
    /// <summary>
    /// Values are numbered from 1, so Gold is 1, Ruby is 2 and so on up to Fuel at 12.
    /// ParseRewardData casts the JSON "type" number straight to this enum, so 7 means Item. An
    /// out-of-range number is kept as is and matches no case in ParseReward.
    /// </summary>
    public enum Type
    {
        Gold = 1,
        Ruby,
        PrepareBuff,
        Package,
        Gacha,
        Character,
        Item,
        MutationGacha,
        CitizenGacha,
        NamedCitizenGacha,
        Entity,
        Fuel
    }

    public class PvPRankRewardData
    {
        public int m_iRank;
        public int[,] m_aRewards;
    }

    public class DailyRewardData
    {
        public int m_iDay;
        public Type m_eType;
        public int m_iRefId;
        public int m_iRef;
    }

    public class RewardData
    {
        public Type m_eType;
        public int m_iRefId;
        public string m_strRef;
        public int m_iShowNameID;
    }

    public class Package
    {
        public int m_iId;
        public string m_strShowName;
    }

    public class Gacha
    {
        public int m_iId;
        public string m_strShowName;
    }

    public class GetItemData
    {
        public Type m_eType;
        public int m_iRefId;
    }

    private static RewardManager m_pInst;

    /// <summary>
    /// ParseCharacterReward and ParseItemReward fill this queue, and only NewCollectionAdd empties
    /// it, so entries accumulate across several ParseRewardData calls until then.
    /// </summary>
    public List<GetItemData> list_Get = new List<GetItemData>();

    /// <summary>
    /// Each ParseRewardData call replaces the contents with the records of the latest reward list.
    /// </summary>
    public List<RewardData> m_lParseRewardDataList;
    public List<DailyRewardData> m_lDailyRewardDataList;

    public Dictionary<int, List<RewardData>> m_dPackageRewardDataList;

    public List<Gacha> m_lGachaDataList;

    public List<PvPRankRewardData> m_lPvPRankRewardDataList;

    public RewardManager()
    {
        m_lParseRewardDataList = new List<RewardData>();
        m_lDailyRewardDataList = new List<DailyRewardData>();
        m_dPackageRewardDataList = new Dictionary<int, List<RewardData>>();
        m_lGachaDataList = new List<Gacha>();
        m_lPvPRankRewardDataList = new List<PvPRankRewardData>();
    }

    public static RewardManager GetInst()
    {
        if (m_pInst == null)
        {
            m_pInst = new RewardManager();
        }
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    /// <summary>
    /// Returns the first entry whose m_iRank is at least the given rank, so the result depends on
    /// list order. With entries for ranks 1, 10 and 100 in that order, rank 5 gets the 10 entry and
    /// rank 150 gets null.
    /// </summary>
    public PvPRankRewardData GetPvPRewardData(int rank)
    {
        for (int i = 0; i < m_lPvPRankRewardDataList.Count; i++)
        {
            if (m_lPvPRankRewardDataList[i].m_iRank >= rank)
            {
                return m_lPvPRankRewardDataList[i];
            }
        }

        return null;
    }

    public Gacha GetGachaData(int id)
    {
        for (int i = 0; i < m_lGachaDataList.Count; ++i)
        {
            if (m_lGachaDataList[i].m_iId == id)
                return m_lGachaDataList[i];
        }

        return null;
    }

    /// <summary>
    /// An unknown package id yields null rather than an empty list.
    /// </summary>
    public List<RewardData> GetRewardPackageComponent(int id)
    {
        if (m_dPackageRewardDataList.ContainsKey(id))
            return m_dPackageRewardDataList[id];
        return null;
    }

    public void ParseRewardData(JsonArrayCollection rewards)
    {
        // Only the record list is reset here; list_Get keeps whatever earlier calls queued.
        m_lParseRewardDataList.Clear();

        for(int i = 0; i < rewards.Count; ++i)
        {
            JsonObjectCollection rewardData = (JsonObjectCollection)rewards[i];

            // These values are read as text and parsed. int.Parse throws on a non-numeric type or
            // refId, which stops the loop with the earlier rewards already applied and recorded.
            Type type = (Type)int.Parse(rewardData["type"].GetValue().ToString());
            int refId = int.Parse(rewardData["refId"].GetValue().ToString());
            string strRef;
            if (type == Type.Character)
            {
                // A character reward carries a nested JSON object. It is serialized back to text
                // here and parsed again in ParseCharacterReward.
                JsonObjectCollection characterData = (JsonObjectCollection)rewardData["ref"];
                strRef = characterData.ToString();
            }
            else
            {
                strRef = rewardData["ref"].GetValue().ToString();
            }

            // The reward is applied before its record is added, so if applying it throws, that
            // reward gets no record.
            ParseReward(type, refId, strRef);

            // m_iShowNameID is left at zero here.
            RewardData rd = new RewardData();
            rd.m_eType = type;
            rd.m_iRefId = refId;
            rd.m_strRef = strRef;

            m_lParseRewardDataList.Add(rd);
        }
    }

    void ParseReward(Type Type, int RefId, string Ref)
    {
        // Only PrepareBuff, Character and Item have an effect. For PrepareBuff and Item, the ref
        // string is the count and must parse as an integer.
        switch (Type)
        {
            case Type.Gold:
                break;
            case Type.Ruby:
                break;
            case Type.PrepareBuff:
                ParsePrepareBuffReward(RefId, int.Parse(Ref));
                break;
            case Type.Package:
                break;
            case Type.Gacha:
                break;
            case Type.Character:
                ParseCharacterReward(Ref);
                break;
            case Type.Item:
                ParseItemReward(RefId, int.Parse(Ref));
                break;            
            case Type.MutationGacha:
                break;
            case Type.CitizenGacha:
                break;
            case Type.NamedCitizenGacha:
                break;
            case Type.Entity:
                break;
            case Type.Fuel:
                break;
        }
    }

    void ParseGoldReward(int gold)
    {
        // Reads the current gold, adds the reward in plain int arithmetic and writes the sum back
        // through PlayerManager.
        int ownGold = PlayerManager.GetInst().GetGold();
        ownGold += gold;

        PlayerManager.GetInst().SetGold(ownGold);
    }

    void ParseRubyReward(int ruby)
    {
        int ownRuby = PlayerManager.GetInst().GetRuby();
        ownRuby = ownRuby + ruby;

        PlayerManager.GetInst().SetRuby(ownRuby);
    }

    void ParsePrepareBuffReward(int id, int count)
    {
        BuffManager.GetInst().AddPrepareBuff(id, count);
    }

    void ParsePackageReward(int id, int count)
    {

    }

    void ParseGachaReward(int id, int count)
    {

    }

    void ParseCharacterReward(string data)
    {
        JsonTextParser parser = new JsonTextParser();
        JsonObjectCollection jsonData = (JsonObjectCollection)parser.Parse(data);

        CharacterManager.CharacterOwn characterOwn = CharacterManager.GetInst().CreateCharacterOwn(jsonData);

        // Every character reward goes to the waiting list, but only one with a non-zero named id
        // is queued for collection.
        PlayerManager.GetInst().m_lWaitCharacterList.Add(characterOwn);

        if (characterOwn.m_iNamedId != 0)
            list_Get.Add(new GetItemData() { m_eType = Type.Character, m_iRefId = characterOwn.m_iNamedId });
    }

    void ParseItemReward(int id,int count)
    {
        InventoryManager.GetInst().AddItems(id, count);

        // Each item reward is queued, even when the same id is already in the queue.
        list_Get.Add(new GetItemData() { m_eType = Type.Item, m_iRefId = id});
    }

    public void NewCollectionAdd()
    {
        for(int i = 0; i < list_Get.Count; ++i)
        {
            if (list_Get[i].m_eType == RewardManager.Type.Character)
            {
                // Marks the named citizen collected, then its mask, suit and bot items.
                // CheckCharacterItem skips any of these whose id is 0.
                CharacterManager.GetInst().GetCitizenNamedData(list_Get[i].m_iRefId).m_isCollect = true;

                CharacterManager.CitizenNamedData temp = CharacterManager.GetInst().GetCitizenNamedData(list_Get[i].m_iRefId);

                CheckCharacterItem(temp.m_iMaskItemId);
                CheckCharacterItem(temp.m_iSuitItemId);
                CheckCharacterItem(temp.m_iBotItemId);
            }
            else if (list_Get[i].m_eType == RewardManager.Type.Item)
                CheckCharacterItem( list_Get[i].m_iRefId);
        }
        // Clearing after the loop means each queued entry is processed once.
        list_Get.Clear();
    }

    public void CheckCharacterItem(int _id)
    {
        // An id of 0 means no item, and an item already collected is left untouched.
        if (_id == 0 || ItemManager.GetInst().GetItemData(_id).m_isCollect)
            return;
        ItemManager.GetInst().GetItemData(_id).m_isCollect = true;
    }
}
