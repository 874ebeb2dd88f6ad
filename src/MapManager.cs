using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// Maps, themas, unlock conditions and challenge rewards, with the player's progress on them and
/// the selected map and thema.
/// </summary>
public class MapManager
{
    /// <summary>The condition types that LobbyScene_MapUnlockConditionContent shows.</summary>
    public enum UnlockType
    {
        FLOOR_UNLOCK = 1,
        SHELTER_UPGRADE = 2,
        QUEST_CLEAR = 3,
        JOB_COUNT = 4,
    }

    public class MapData
    {
        public int m_iId;
        public int m_iThemaId;
        public int m_iLevel;
        public int m_iBossRate;
        public int m_iUnlockGold;
        public int m_iNextId;
        public int[] m_aUnlockCondition = new int[0];
        public int[] m_aChallengeJob = new int[0];
        /// <summary>The challenge record goals of the map; every two make one star.</summary>
        public int[] m_aChallengeRecordData = new int[0];
        public bool m_isActive = true;
        // The player's progress, from the login.
        public bool m_isLock = true;
        public bool m_isClear;
        public int m_iNowStar;
    }

    public class ThemaData
    {
        public int m_iId;
        public int[] m_aAEJobIds = new int[0];
        // The player's progress, from the login.
        public bool m_isClear;
        public int m_iNowStar;
        /// <summary>The citizen on this thema's auto explore (0: none) and its state (1 to 4).</summary>
        public int m_iAECharacterSrl;
        public int m_iAECharacterState;
        public List<ChallengeRewardData> m_lChallengeRewardData = new List<ChallengeRewardData>();
    }

    public class UnlockConditionData
    {
        public int m_iId;
        public int m_iType;
        public int m_iRefId;
        public int m_iRef;
    }

    public class ChallengeRewardData
    {
        public int m_iId;
        public int m_iThemaId;
        public int m_iStar;
        public int m_iRewardType;
        public int m_iRewardRefId;
        public int m_iRewardRef;
        public bool m_isGet;
    }

    /// <summary>A citizen put on a thema's auto explore.</summary>
    public class AutoExploreInfo
    {
        public int m_iCharacterSrl;
        public int m_iThemaId;
    }

    public List<MapData> m_lMapDataList;
    public List<ThemaData> m_lThemaDataList;
    public List<UnlockConditionData> m_lUnlockConditionDataList;

    private int m_iNowSelectMapId = 0;
    private int m_iNowSelectThemaId = 0;

    private static MapManager m_pInst;

    public MapManager()
    {
        m_lMapDataList = new List<MapData>();
        m_lThemaDataList = new List<ThemaData>();
        m_lUnlockConditionDataList = new List<UnlockConditionData>();
    }

    public static MapManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new MapManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParseMapData(JsonArrayCollection rows) { m_lMapDataList = SubUtill.ParseTable<MapData>(rows); }
    public void ParseThemaData(JsonArrayCollection rows) { m_lThemaDataList = SubUtill.ParseTable<ThemaData>(rows); }
    public void ParseUnlockConditionData(JsonArrayCollection rows) { m_lUnlockConditionDataList = SubUtill.ParseTable<UnlockConditionData>(rows); }

    /// <summary>Each reward row goes to its thema's list.</summary>
    public void ParseChallengeRewardData(JsonArrayCollection rows)
    {
        List<ChallengeRewardData> list = SubUtill.ParseTable<ChallengeRewardData>(rows);
        for (int i = 0; i < list.Count; i++)
        {
            ThemaData thema = GetMapThemaData(list[i].m_iThemaId);
            if (thema != null)
                thema.m_lChallengeRewardData.Add(list[i]);
        }
    }

    public MapData GetMapData(int id)
    {
        return m_lMapDataList.Find(r => r.m_iId == id);
    }

    public ThemaData GetMapThemaData(int id)
    {
        return m_lThemaDataList.Find(r => r.m_iId == id);
    }

    public UnlockConditionData GetUnlockConditionData(int id)
    {
        return m_lUnlockConditionDataList.Find(r => r.m_iId == id);
    }

    public void SetNowSelectMap(int id) { m_iNowSelectMapId = id; }
    public MapData GetNowSelectMap() { return GetMapData(m_iNowSelectMapId); }
    public void SetNowSelectThema(int id) { m_iNowSelectThemaId = id; }
    public ThemaData GetNowSelectThema() { return GetMapThemaData(m_iNowSelectThemaId); }

    /// <summary>The unlocked map that comes last in the table, or null when every map is locked.</summary>
    public MapData GetLastOpenMapData()
    {
        MapData last = null;
        for (int i = 0; i < m_lMapDataList.Count; i++)
        {
            if (m_lMapDataList[i].m_isLock == false)
                last = m_lMapDataList[i];
        }
        return last;
    }

    /// <summary>Whether the citizen is on any thema's auto explore.</summary>
    public bool IsAutoExploreCharacter(int characterSrl)
    {
        return m_lThemaDataList.Exists(r => r.m_iAECharacterSrl != 0 && r.m_iAECharacterSrl == characterSrl);
    }

    /// <summary>
    /// Whether one unlock condition holds, by its type: 1 unlocked floors of a room (0: all),
    /// 2 shelter upgrades, 3 cleared missions, 4 citizens of a job; each at least m_iRef. An unknown
    /// id or type does not hold.
    /// </summary>
    public bool ConditionCheck(int conditionId)
    {
        UnlockConditionData data = GetUnlockConditionData(conditionId);
        if (data == null)
            return false;
        switch ((UnlockType)data.m_iType)
        {
            case UnlockType.FLOOR_UNLOCK:
                return RoomManager.GetInst().GetFloorUnlockCount(data.m_iRefId) >= data.m_iRef;
            case UnlockType.SHELTER_UPGRADE:
                return PlayerManager.GetInst().m_iShelterUpgradeCnt >= data.m_iRef;
            case UnlockType.QUEST_CLEAR:
                return PlayerManager.GetInst().m_iMissionClearCnt >= data.m_iRef;
            case UnlockType.JOB_COUNT:
                return PlayerManager.GetInst().list_CureList[data.m_iRefId].count >= data.m_iRef;
        }
        return false;
    }

    /// <summary>Whether every unlock condition of the map holds.</summary>
    public bool IsUnlockConditionCheck(MapData map)
    {
        for (int i = 0; i < map.m_aUnlockCondition.Length; i++)
        {
            if (!ConditionCheck(map.m_aUnlockCondition[i]))
                return false;
        }
        return true;
    }
}
