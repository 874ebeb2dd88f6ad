using System.Collections.Generic;

/// <summary>
/// The player's state, as the login answer and later answers give it.
/// </summary>
public class PlayerManager
{
    /// <summary>Citizens per job, indexed by job id.</summary>
    public class CureData
    {
        public int count;
    }

    public List<CharacterManager.CharacterOwn> m_lCharacterList;
    /// <summary>Characters waiting to come in (rewards, rescued mutants) before they are placed.</summary>
    public List<CharacterManager.CharacterOwn> m_lWaitCharacterList;
    /// <summary>Characters waiting to go on an explore.</summary>
    public List<CharacterManager.CharacterOwn> m_lExploreWaitList;
    public List<MissionManager.MissionData> m_pMissionList;
    public List<CureData> list_CureList;

    public int m_iGuideStep = 1;
    public bool m_isGuideClear = false;
    /// <summary>Set when the login granted today's daily reward.</summary>
    public bool m_isGetDailyReward = false;
    public int m_iLastDailyRewardDay = 0;
    public int m_iShelterUpgradeCnt = 0;
    public int m_iMissionClearCnt = 0;
    public int m_skipAdCount = 0;
    /// <summary>Set once the lobby's random event was checked, so it runs once per lobby load.</summary>
    public bool m_isLobbySceneRandomEventCheck = false;

    private string m_strNickName = string.Empty;
    private int m_iGold = 0;
    private int m_iRuby = 0;
    private int m_iFuel = 0;
    private int m_iBanishPoint = 0;

    private static PlayerManager m_pInst;

    public PlayerManager()
    {
        m_lCharacterList = new List<CharacterManager.CharacterOwn>();
        m_lWaitCharacterList = new List<CharacterManager.CharacterOwn>();
        m_lExploreWaitList = new List<CharacterManager.CharacterOwn>();
        m_pMissionList = new List<MissionManager.MissionData>();
        list_CureList = new List<CureData>();
    }

    public static PlayerManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new PlayerManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    public string GetNickName() { return m_strNickName; }
    public void SetNickName(string nickName) { m_strNickName = nickName; }
    public int GetGold() { return m_iGold; }
    public void SetGold(int gold) { m_iGold = gold; }
    public int GetRuby() { return m_iRuby; }
    public void SetRuby(int ruby) { m_iRuby = ruby; }
    public int GetFuel() { return m_iFuel; }
    public void SetFuel(int fuel) { m_iFuel = fuel; }
    public int GetBanishPoint() { return m_iBanishPoint; }
    public void SetBanishPoint(int banishPoint) { m_iBanishPoint = banishPoint; }

    /// <summary>The citizens (grade 2) the player holds.</summary>
    public int GetCitizenCount()
    {
        return m_lCharacterList.FindAll(r => r.m_pData.m_iGrade == CharacterData.eGrade.CITIZEN).Count;
    }
}
