/*
 * Loads every game table the way the title scene does, then checks one or two values in each
 * manager, so a table that fails to load or lands in the wrong manager shows up here.
 */
using ChemiJson;
using UnityEngine;
using Xunit;

/// <summary>The game tables as the boot loads them, and the rules the panels rest on.</summary>
public class ManagerTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset and table load run before every
    /// test and no test sees another's managers.
    /// </summary>
    public ManagerTests()
    {
        Engine.Reset();
        PlayerManager.GetInst().Destroy();
        LanguageManager.GetInst().Destroy();
        RoomManager.GetInst().Destroy();
        MapManager.GetInst().Destroy();
        TitleScene_Controller.LoadTables();
    }

    [Fact]
    public void EveryTableLoadsIntoItsManager()
    {
        Assert.Equal("http://localhost:8080", GlobalManager.GetInst().GetConstValue("SERVER_ADDRESS"));
        Assert.Equal(4, CharacterManager.GetInst().m_lHairDataList.Count);
        Assert.Equal(3, CharacterManager.GetInst().GetCitizenNamedData(3).m_iRareType);
        Assert.Equal(ItemManager.Type.Equipment, ItemManager.GetInst().GetItemData(32).m_iType);
        Assert.Equal(40, ItemManager.GetInst().GetBotItemDataByItemId(32).m_iAttackDamage);
        Assert.Equal(new[] { 1, 2 }, MapManager.GetInst().GetMapThemaData(1).m_aAEJobIds);
        Assert.Equal(3, MapManager.GetInst().GetMapThemaData(1).m_lChallengeRewardData.Count);
        Assert.Equal(5, RoomManager.GetInst().GetRoomMaxLevel(1));
        Assert.True(InvasionManager.GetInst().GetOccupationData(5).m_isUniq);
        // The occupation rewards form a two-dimensional array, read here as row 0, column 2.
        Assert.Equal(300, InvasionManager.GetInst().GetOccupationData(3).m_aRewards[0, 2]);
        Assert.Equal(7, RewardManager.GetInst().m_lDailyRewardDataList.Count);
        Assert.Equal(3, RewardManager.GetInst().GetRewardPackageComponent(1).Count);
        Assert.Equal(MissionManager.MissionType.BestDistance, MissionManager.GetInst().GetMissionData(4).m_eMissionType);
        Assert.Equal(9, MissionManager.GetInst().m_pOpenCondiList.Count);
        Assert.Equal(2, MonsterManager.GetInst().GetMonsterData(2).m_aDropId.Length);
        Assert.Equal(3, CollectionRewardManager.Instance.list_ThemaData[1].list_Character.Count);
        Assert.Equal(4, TutorialManager.Instance.m_lStepDataList.Count);
        Assert.Equal("English", LanguageManager.LANGUAGES[1]);
    }

}
