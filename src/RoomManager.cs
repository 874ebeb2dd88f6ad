using System.Collections.Generic;
using ChemiJson;
using UnityEngine;

/// <summary>
/// Shelter rooms and the player's floors (from the login).
/// </summary>
public class RoomManager
{
    /// <summary>m_aProduction holds the room's production per level; its length is the max level.</summary>
    public class RoomData
    {
        public int m_iId;
        public int m_iType;
        public int[] m_aProduction = new int[0];
    }

    /// <summary>A floor of the shelter: the room built on it, its level and its citizens.</summary>
    public class RoomFloorData
    {
        public int m_iId;
        public int m_iShelterRoomId;
        public int m_iLevel;
        public bool m_isLock;
        public List<int> m_lCharacterSrl = new List<int>();
    }

    public List<RoomData> m_lRoomDataList;
    public List<RoomFloorData> m_lRoomFloorData;

    private static RoomManager m_pInst;

    public RoomManager()
    {
        m_lRoomDataList = new List<RoomData>();
        m_lRoomFloorData = new List<RoomFloorData>();
    }

    public static RoomManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new RoomManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParseRoomData(JsonArrayCollection rows) { m_lRoomDataList = SubUtill.ParseTable<RoomData>(rows); }

    /// <summary>The player's floors from the login answer.</summary>
    public void ParseRoomFloorData(JsonArrayCollection floors)
    {
        m_lRoomFloorData.Clear();
        for (int i = 0; i < floors.Count; i++)
        {
            JsonObjectCollection floor = (JsonObjectCollection)floors[i];
            RoomFloorData data = new RoomFloorData();
            data.m_iId = SubUtill.ParseInt(floor, "floor");
            data.m_iShelterRoomId = SubUtill.ParseInt(floor, "roomId");
            data.m_iLevel = SubUtill.ParseInt(floor, "level");
            data.m_isLock = (bool)floor["lock"].GetValue();
            JsonArrayCollection characters = (JsonArrayCollection)floor["characters"];
            for (int j = 0; j < characters.Count; j++)
                data.m_lCharacterSrl.Add(int.Parse(characters[j].GetValue().ToString()));
            m_lRoomFloorData.Add(data);
        }
    }

    public RoomData GetRoomData(int id)
    {
        return m_lRoomDataList.Find(r => r.m_iId == id);
    }

    public int GetRoomMaxLevel(int roomId)
    {
        return GetRoomData(roomId).m_aProduction.Length;
    }

    /// <summary>The floor the citizen is placed on, or null.</summary>
    public RoomFloorData GetIsCharacterFloorData(int characterSrl)
    {
        return m_lRoomFloorData.Find(r => r.m_lCharacterSrl.Contains(characterSrl));
    }

    /// <summary>Unlocked floors holding that room; room id 0 counts every unlocked floor.</summary>
    public int GetFloorUnlockCount(int roomId)
    {
        return m_lRoomFloorData.FindAll(r => r.m_isLock == false && (roomId == 0 || r.m_iShelterRoomId == roomId)).Count;
    }

    /// <summary>The production of every unlocked floor at its level.</summary>
    public int GetTotalProductionAmount()
    {
        int total = 0;
        for (int i = 0; i < m_lRoomFloorData.Count; i++)
        {
            if (m_lRoomFloorData[i].m_isLock == false)
                total += GetRoomData(m_lRoomFloorData[i].m_iShelterRoomId).m_aProduction[m_lRoomFloorData[i].m_iLevel - 1];
        }
        return total;
    }

    /// <summary>The gold icons that fly for an amount: one per 100 gold, from 1 to 10.</summary>
    public int GetGoldIconCnt(int gold)
    {
        return Mathf.Max(1, Mathf.Min(10, gold / 100));
    }
}
