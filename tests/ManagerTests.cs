using ChemiJson;
using UnityEngine;
using Xunit;

/// <summary>The game tables as the boot loads them, and the rules the panels rest on.</summary>
public class ManagerTests
{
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
        Assert.Equal(300, InvasionManager.GetInst().GetOccupationData(3).m_aRewards[0, 2]);
        Assert.Equal(7, RewardManager.GetInst().m_lDailyRewardDataList.Count);
        Assert.Equal(3, RewardManager.GetInst().GetRewardPackgeComponent(1).Count);
        Assert.Equal(MissionManager.MissionType.BestDistance, MissionManager.GetInst().GetMissionData(4).m_eMissionType);
        Assert.Equal(9, MissionManager.GetInst().m_pOpenCondiList.Count);
        Assert.Equal(2, MonsterManager.GetInst().GetMonsterData(2).m_aDropId.Length);
        Assert.Equal(3, CollectionRewardManager.Instance.list_ThemaData[1].list_Character.Count);
        Assert.Equal(4, TutorialManager.Instance.m_lStepDataList.Count);
        Assert.Equal("English", LanguageManager.LANGUAGES[1]);
    }

    [Fact]
    public void CitizenLevelComesAtItsThreshold()
    {
        CharacterManager cm = CharacterManager.GetInst();
        Assert.Equal(1, cm.GetCitizenLevelByExp(99));
        Assert.Equal(2, cm.GetCitizenLevelByExp(100));
        Assert.Equal(5, cm.GetCitizenLevelByExp(100000));
    }

    [Fact]
    public void EachUnlockConditionTypeHoldsAtItsCount()
    {
        MapManager mm = MapManager.GetInst();
        RoomManager.GetInst().m_lRoomFloorData.Add(new RoomManager.RoomFloorData { m_iShelterRoomId = 1 });
        Assert.False(mm.ConditionCheck(1));          // 1 of 2 floors
        RoomManager.GetInst().m_lRoomFloorData.Add(new RoomManager.RoomFloorData { m_iShelterRoomId = 2 });
        RoomManager.GetInst().m_lRoomFloorData.Add(new RoomManager.RoomFloorData { m_iShelterRoomId = 3, m_isLock = true });
        Assert.True(mm.ConditionCheck(1));           // two unlocked floors of any room

        PlayerManager.GetInst().m_iShelterUpgradeCnt = 2;
        Assert.False(mm.ConditionCheck(2));
        PlayerManager.GetInst().m_iShelterUpgradeCnt = 3;
        Assert.True(mm.ConditionCheck(2));

        PlayerManager.GetInst().m_iMissionClearCnt = 4;
        Assert.False(mm.ConditionCheck(3));
        PlayerManager.GetInst().m_iMissionClearCnt = 5;
        Assert.True(mm.ConditionCheck(3));

        Assert.False(mm.ConditionCheck(4));          // no citizen of job 2 counted yet
        for (int i = 0; i < 3; i++) PlayerManager.GetInst().list_CureList.Add(new PlayerManager.CureData { count = i });
        Assert.True(mm.ConditionCheck(4));           // job 2 holds two

        Assert.False(mm.ConditionCheck(99));
        Assert.True(mm.IsUnlockConditionCheck(mm.GetMapData(3)));
        PlayerManager.GetInst().m_iMissionClearCnt = 0;
        Assert.False(mm.IsUnlockConditionCheck(mm.GetMapData(3)));
    }

    [Fact]
    public void TextsComeByKeyWithValuesPutIn()
    {
        LanguageManager lm = LanguageManager.GetInst();
        Assert.Equal("NO_SUCH_KEY", lm.GetText("NO_SUCH_KEY", "1"));
        Assert.Equal("루비 10개로 미션을 바꿀까요?", lm.GetText("MISSION_CHANGE", "10"));
        lm.SetBaseLanguage("English");
        Assert.Equal("Buy Product 3 for 50 rubies?", lm.GetText("MARKET_PRODUCT_ITEM_BUY_RUBY", "50", lm.GetText("MARKET_PRODUCT_3"), string.Empty));
        lm.SetBaseLanguage("German");
        Assert.Equal("MISSION_CHANGE", lm.GetText("MISSION_CHANGE"));
        lm.SetBaseLanguage("Klingon");
        Assert.Equal("German", lm.GetBaseLanguage());
    }

    [Fact]
    public void CreateCharacterOwnReadsAnObjectAndThrowsOnAMalformedOne()
    {
        string good = "{\"srl\":7,\"namedId\":0,\"name\":\"Ada\",\"grade\":2,\"jobId\":1,\"rareType\":1,\"sexType\":2,\"skinColorId\":1,\"hairId\":1,\"faceId\":1,"
            + "\"pollutionLevel\":0,\"str\":20,\"dex\":20,\"con\":20,\"luck\":20,\"exp\":120,\"hp\":500,\"rp\":60,\"dp\":30,\"happiness\":80,\"desireId\":0,"
            + "\"exploreWaitType\":0,\"equipItems\":[11]}";
        CharacterManager.CharacterOwn own = CharacterManager.GetInst().CreateCharacterOwn((JsonObjectCollection)new JsonTextParser().Parse(good));
        Assert.Equal(7, own.m_iId);
        Assert.Equal(30, own.GetCon());                          // 20 and the suit's 10
        Assert.Equal(140 + 30, CharacterManager.GetInst().GetMaxHp(own));    // level 2 by exp 120
        Assert.Equal(170, CharacterManager.GetInst().GetNowHp(own));         // held hp above the max is capped

        string noName = good.Replace("\"name\":\"Ada\",", "");
        Assert.ThrowsAny<System.Exception>(() => CharacterManager.GetInst().CreateCharacterOwn((JsonObjectCollection)new JsonTextParser().Parse(noName)));
        string badExp = good.Replace("\"exp\":120", "\"exp\":\"lots\"");
        Assert.Throws<System.FormatException>(() => CharacterManager.GetInst().CreateCharacterOwn((JsonObjectCollection)new JsonTextParser().Parse(badExp)));
    }

    [Fact]
    public void UnknownIdsLookUpAsNull()
    {
        Assert.Null(ItemManager.GetInst().GetItemData(999));
        Assert.Null(ItemManager.GetInst().GetSuitItemDataByItemId(21));
        Assert.Null(CharacterManager.GetInst().GetHairData(0));
        Assert.Null(MapManager.GetInst().GetMapData(0));
        Assert.Null(MapManager.GetInst().GetNowSelectMap());
        Assert.Null(RoomManager.GetInst().GetIsCharacterFloorData(1));
        Assert.Null(InvasionManager.GetInst().GetOccupationData(0));
        Assert.Null(GuideManager.GetInst().GetGuideData(5));
        Assert.Null(MarketManager.GetInst().GetMarketSaleData(0));
        Assert.Null(GlobalManager.GetInst().GetConstValue("NOPE"));
        Assert.Equal(0, RoomManager.GetInst().GetRoomMaxLevel(42));
    }
}
