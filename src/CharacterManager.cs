/*
 * Keeps the character tables as lists, each replaced whole when parsed, and derives an owned
 * character's figures from its experience, base stats and equipped items. Experience picks a
 * level, and that level's row gives HP, RP and banish points. STR, DEX, CON and LUCK add the stats
 * of each equipped mask and suit, read through ItemManager. Current HP, RP and DP are the stored
 * values capped at their maxima. CreateCharacterOwn builds a character from a server JSON object,
 * and the costume methods dress a Spine skeleton by table resource names.
 */
using System.Collections.Generic;
using ChemiJson;
using UnityEngine;

/// <summary>
/// Character tables (hair, face, named citizens, citizen levels) and the rules of an owned
/// character's level, HP, RP, AP, DP, happiness, state and banish point.
/// </summary>
public class CharacterManager
{
    /// <summary>
    /// Values match the tables' rare type numbers; the data classes keep them as plain ints.
    /// </summary>
    public enum RareType
    {
        Normal = 1,
        Rare = 2,
        Uniq = 3,
    }

    public enum SexType
    {
        Man = 1,
        Women = 2,
    }

    /// <summary>
    /// A character's own looks and stats.
    /// </summary>
    public class CharacterBaseData
    {
        public string m_strName;
        public int m_iGrade;
        public int m_iJobId;
        public int m_iRareType;
        public int m_iSexType;
        public int m_iSkinColorId;
        public int m_iHairId;
        public int m_iFaceId;
        public int m_iStartPollutionLevel;
        public int m_iStr;
        public int m_iDex;
        public int m_iCon;
        public int m_iLuck;
    }

    /// <summary>
    /// A character the player holds: m_iId is its server serial.
    /// </summary>
    public class CharacterOwn
    {
        public int m_iId;
        public int m_iNamedId;
        public CharacterBaseData m_pData;
        public int m_iExp;
        public int m_iHp;
        public int m_iRp;
        public int m_iDp;
        public int m_iHappiness;
        public int m_iDesireId;
        /// <summary>0 while the character waits for no explore.</summary>
        public int m_iExploreWaitType;
        /// <summary>
        /// Item ids from the server's equipItems, each with a count of 1.
        /// </summary>
        public List<ItemManager.Item> m_lEquipItem = new List<ItemManager.Item>();

        public int GetExp() { return m_iExp; }
        /// <summary>
        /// Base stat plus equipment: base STR 5 with a mask adding 2 and a suit adding 1 gives 8.
        /// </summary>
        public int GetStr() { return m_pData.m_iStr + GetEquipStat(0); }
        public int GetDex() { return m_pData.m_iDex + GetEquipStat(1); }
        public int GetCon() { return m_pData.m_iCon + GetEquipStat(2); }
        public int GetLuck() { return m_pData.m_iLuck + GetEquipStat(3); }

        /// <summary>The stat (0 str, 1 dex, 2 con, 3 luck) that the equipped mask and suit add.</summary>
        int GetEquipStat(int stat)
        {
            // Each equipped item is looked up in both the mask and the suit tables, and every
            // match adds its stat, so an item found in both adds twice; an index other than 0, 1
            // or 2 reads luck.
            int sum = 0;
            for (int i = 0; i < m_lEquipItem.Count; i++)
            {
                ItemManager.ItemMaskData mask = ItemManager.GetInst().GetMaskItemDataByItemId(m_lEquipItem[i].m_iId);
                if (mask != null)
                    sum += stat == 0 ? mask.m_iStr : stat == 1 ? mask.m_iDex : stat == 2 ? mask.m_iCon : mask.m_iLuck;
                ItemManager.ItemSuitData suit = ItemManager.GetInst().GetSuitItemDataByItemId(m_lEquipItem[i].m_iId);
                if (suit != null)
                    sum += stat == 0 ? suit.m_iStr : stat == 1 ? suit.m_iDex : stat == 2 ? suit.m_iCon : suit.m_iLuck;
            }
            return sum;
        }
    }

    public class HairData
    {
        public int m_iId;
        public string m_strCitizenResName;
        public int sortIndex;
    }

    public class FaceData
    {
        public int m_iId;
        public string m_strCitizenResName;
    }

    public class CitizenNamedData
    {
        public int m_iId;
        public string m_strName;
        public int m_iRareType;
        public int m_iSexType;
        public int m_iSkinColorId;
        public int m_iHairId;
        public int m_iFaceId;
        public int m_iJobId;
        public int m_iStr;
        public int m_iDex;
        public int m_iCon;
        public int m_iLuck;
        public int m_iMaskItemId;
        public int m_iSuitItemId;
        public int m_iBotItemId;
        public bool m_isCollect;
    }

    /// <summary>
    /// m_iExp is the experience a citizen needs to reach m_iLevel.
    /// </summary>
    public class CitizenLevelData
    {
        public int m_iLevel;
        public int m_iExp;
        public int m_iHp;
        public int m_iRp;
        public int m_iRpCureGold;
        public int m_iBanishPoint;
    }

    public List<HairData> m_lHairDataList;
    public List<FaceData> m_lFaceDataList;
    public List<CitizenNamedData> m_lCitizenNamedDataList;
    public List<CitizenLevelData> m_lCitizenLevelDataList;

    private static CharacterManager m_pInst;

    public CharacterManager()
    {
        m_lHairDataList = new List<HairData>();
        m_lFaceDataList = new List<FaceData>();
        m_lCitizenNamedDataList = new List<CitizenNamedData>();
        m_lCitizenLevelDataList = new List<CitizenLevelData>();
    }

    /// <summary>
    /// Makes the instance held in m_pInst on first use; after Destroy the next call makes a new one
    /// with empty lists.
    /// </summary>
    public static CharacterManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new CharacterManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    /// <summary>
    /// Each parse replaces its list with fresh rows from SubUtill.ParseTable; the Get methods below
    /// return the first row with the id, or null.
    /// </summary>
    public void ParseHairData(JsonArrayCollection rows) { m_lHairDataList = SubUtill.ParseTable<HairData>(rows); }
    public void ParseFaceData(JsonArrayCollection rows) { m_lFaceDataList = SubUtill.ParseTable<FaceData>(rows); }
    public void ParseCitizenNamedData(JsonArrayCollection rows) { m_lCitizenNamedDataList = SubUtill.ParseTable<CitizenNamedData>(rows); }
    public void ParseCitizenLevelData(JsonArrayCollection rows) { m_lCitizenLevelDataList = SubUtill.ParseTable<CitizenLevelData>(rows); }

    public HairData GetHairData(int id)
    {
        return m_lHairDataList.Find(r => r.m_iId == id);
    }

    public FaceData GetFaceData(int id)
    {
        return m_lFaceDataList.Find(r => r.m_iId == id);
    }

    public CitizenNamedData GetCitizenNamedData(int id)
    {
        return m_lCitizenNamedDataList.Find(r => r.m_iId == id);
    }

    public CitizenLevelData GetCitizenLevelData(int level)
    {
        return m_lCitizenLevelDataList.Find(r => r.m_iLevel == level);
    }

    /// <summary>
    /// The highest level whose experience is reached (exactly the threshold counts); level 1 below
    /// every threshold.
    /// </summary>
    public int GetCitizenLevelByExp(int exp)
    {
        // Scans every row, so table order does not matter: with level 2 at 100 and level 3 at 250,
        // exp 250 gives 3, 249 gives 2 and 50 gives 1.
        int level = 1;
        for (int i = 0; i < m_lCitizenLevelDataList.Count; i++)
        {
            if (exp >= m_lCitizenLevelDataList[i].m_iExp && m_lCitizenLevelDataList[i].m_iLevel > level)
                level = m_lCitizenLevelDataList[i].m_iLevel;
        }
        return level;
    }

    CitizenLevelData GetLevelData(CharacterOwn own)
    {
        // Needs a level row for every level the experience can reach; for a level with no row this
        // returns null.
        return GetCitizenLevelData(GetCitizenLevelByExp(own.GetExp()));
    }

    /// <summary>The level's HP plus the character's CON.</summary>
    public int GetMaxHp(CharacterOwn own)
    {
        // CON includes equipment, so max HP rises with gear: level HP 100 and CON 10 give 110.
        return GetLevelData(own).m_iHp + own.GetCon();
    }

    public int GetNowHp(CharacterOwn own)
    {
        // The stored value is capped, not changed: stored 120 against a max of 110 reads 110, and
        // taking off gear lowers the reading at once.
        return Mathf.Min(own.m_iHp, GetMaxHp(own));
    }

    public int GetMaxRp(CharacterOwn own)
    {
        return GetLevelData(own).m_iRp;
    }

    public int GetNowRp(CharacterOwn own)
    {
        return Mathf.Min(own.m_iRp, GetMaxRp(own));
    }

    /// <summary>Attack power: STR plus DEX.</summary>
    public int GetCharacterAp(CharacterOwn own)
    {
        return own.GetStr() + own.GetDex();
    }

    /// <summary>Defence power at full: CON plus LUCK.</summary>
    public int GetCharacterMaxDp(CharacterOwn own)
    {
        return own.GetCon() + own.GetLuck();
    }

    public int GetCharacterNowDp(CharacterOwn own)
    {
        // Stored DP capped at CON plus LUCK, equipment included.
        return Mathf.Min(own.m_iDp, GetCharacterMaxDp(own));
    }

    public int GetNowHappinessRate(CharacterOwn own)
    {
        return own.m_iHappiness;
    }

    /// <summary>
    /// 0 fine, 1 hurt (HP below full), 2 sad (happiness at or below SAD_HAPPINESS), 3 both.
    /// </summary>
    public int GetNowCharacterStateRank(CharacterOwn own)
    {
        int rank = 0;
        // Example: HP 80 of 110 adds 1, and happiness 20 with SAD_HAPPINESS at 30 adds 2, giving
        // 3. The constant must be present and an integer, or int.Parse throws.
        if (GetNowHp(own) < GetMaxHp(own))
            rank += 1;
        if (GetNowHappinessRate(own) <= int.Parse(GlobalManager.GetInst().GetConstValue("SAD_HAPPINESS")))
            rank += 2;
        return rank;
    }

    /// <summary>The banish points a character gives: its level's points.</summary>
    public int GetCharacterBanishPoint(CharacterOwn own)
    {
        return GetLevelData(own).m_iBanishPoint;
    }

    /// <summary>
    /// A character from the server's JSON object. A missing key or a non-numeric value throws, as
    /// the other parsers do.
    /// </summary>
    public CharacterOwn CreateCharacterOwn(JsonObjectCollection data)
    {
        CharacterOwn own = new CharacterOwn();
        // The server serial arrives as "srl"; later, "pollutionLevel" fills the starting pollution
        // level.
        own.m_iId = SubUtill.ParseInt(data, "srl");
        own.m_iNamedId = SubUtill.ParseInt(data, "namedId");
        own.m_iExp = SubUtill.ParseInt(data, "exp");
        own.m_iHp = SubUtill.ParseInt(data, "hp");
        own.m_iRp = SubUtill.ParseInt(data, "rp");
        own.m_iDp = SubUtill.ParseInt(data, "dp");
        own.m_iHappiness = SubUtill.ParseInt(data, "happiness");
        own.m_iDesireId = SubUtill.ParseInt(data, "desireId");
        own.m_iExploreWaitType = SubUtill.ParseInt(data, "exploreWaitType");

        own.m_pData = new CharacterBaseData();
        // The name is the JSON value's text, taken without parsing.
        own.m_pData.m_strName = data["name"].GetValue().ToString();
        own.m_pData.m_iGrade = SubUtill.ParseInt(data, "grade");
        own.m_pData.m_iJobId = SubUtill.ParseInt(data, "jobId");
        own.m_pData.m_iRareType = SubUtill.ParseInt(data, "rareType");
        own.m_pData.m_iSexType = SubUtill.ParseInt(data, "sexType");
        own.m_pData.m_iSkinColorId = SubUtill.ParseInt(data, "skinColorId");
        own.m_pData.m_iHairId = SubUtill.ParseInt(data, "hairId");
        own.m_pData.m_iFaceId = SubUtill.ParseInt(data, "faceId");
        own.m_pData.m_iStartPollutionLevel = SubUtill.ParseInt(data, "pollutionLevel");
        own.m_pData.m_iStr = SubUtill.ParseInt(data, "str");
        own.m_pData.m_iDex = SubUtill.ParseInt(data, "dex");
        own.m_pData.m_iCon = SubUtill.ParseInt(data, "con");
        own.m_pData.m_iLuck = SubUtill.ParseInt(data, "luck");

        // equipItems must be a JSON array; each element's text is parsed as an item id.
        JsonArrayCollection equip = (JsonArrayCollection)data["equipItems"];
        for (int i = 0; i < equip.Count; i++)
            own.m_lEquipItem.Add(new ItemManager.Item() { m_iId = int.Parse(equip[i].GetValue().ToString()), m_iCount = 1 });
        return own;
    }

    /// <summary>The skin by sex and skin colour, and the hair.</summary>
    public void SetBaseCostume(Spine.Unity.SkeletonAnimation anim, CharacterBaseData info)
    {
        // The skin name comes from PublicFunction by skin colour, sex and grade; hair is set only
        // when its row exists, otherwise the previous hair attachment stays.
        anim.skeleton.SetSkin(PublicFunction.GetCharacterSkinName(info.m_iSkinColorId, info.m_iSexType, info.m_iGrade));
        HairData hair = GetHairData(info.m_iHairId);
        if (hair != null)
            anim.skeleton.SetAttachment("hair", "hair_" + hair.m_strCitizenResName);
    }

    /// <summary>The face with its expression ("happy", "sad", "angry").</summary>
    public void SetFaceCostume(Spine.Unity.SkeletonAnimation anim, CharacterBaseData info, string expression)
    {
        // A face row with resource name F and expression sad sets F_sad; the face id must be in
        // the table.
        anim.skeleton.SetAttachment("face", GetFaceData(info.m_iFaceId).m_strCitizenResName + "_" + expression);
    }

    /// <summary>Each equipped mask, suit and bot as the attachment of its slot, by its resource name.</summary>
    public void SetEquipItemCostume(Spine.Unity.SkeletonAnimation anim, CharacterBaseData info, List<ItemManager.Item> equipItems)
    {
        // All three slots are cleared first so an item no longer equipped does not stay drawn.
        anim.skeleton.SetAttachment("mask", null);
        anim.skeleton.SetAttachment("suit", null);
        anim.skeleton.SetAttachment("bot", null);
        // Every item must be in the item table; types other than mask, suit and equipment are
        // skipped, and a later item of the same type replaces an earlier one.
        for (int i = 0; i < equipItems.Count; i++)
        {
            ItemManager.ItemData item = ItemManager.GetInst().GetItemData(equipItems[i].m_iId);
            if (item.m_iType == ItemManager.Type.Mask)
                anim.skeleton.SetAttachment("mask", item.m_strResName);
            else if (item.m_iType == ItemManager.Type.Suit)
                anim.skeleton.SetAttachment("suit", item.m_strResName);
            else if (item.m_iType == ItemManager.Type.Equipment)
                anim.skeleton.SetAttachment("bot", item.m_strResName);
        }
    }
}
