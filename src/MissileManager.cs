/*
 * Holds the missile table in one lazily created instance that is filled by ParseMissileData and
 * read by id through GetMissileData.
 */
using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// The bots' missiles.
/// </summary>
public class MissileManager
{
    /// <summary>
    /// Named values for MissileData.m_iMoveType; other numbers have no name here.
    /// </summary>
    public static class MoveType
    {
        public const int Pass = 2;
        public const int GuidedAttack = 3;
    }

    public class MissileData
    {
        public int m_iId;
        public int m_iMoveType;
        public float m_fExplosionRange;
        public float m_fKnockbackPower;
    }

    public List<MissileData> m_lMissileDataList;

    private static MissileManager m_pInst;

    public MissileManager()
    {
        m_lMissileDataList = new List<MissileData>();
    }

    public static MissileManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new MissileManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public void ParseMissileData(JsonArrayCollection rows) { m_lMissileDataList = SubUtill.ParseTable<MissileData>(rows); }

    public MissileData GetMissileData(int id)
    {
        // Returns null when the id is absent, as List.Find does.
        return m_lMissileDataList.Find(r => r.m_iId == id);
    }
}
