/*
 * Drives the lobby's mission features through the scene. Each test starts a lobby from a saved
 * state, optionally edited by a callback. It then acts through panel components or MissionManager
 * and checks UI text, manager state and the server requests echoed in Lobby.Output. The mission
 * panel, guide list and daily reward panel are opened through Lobby.Controller, and Engine.Step or
 * Engine.Run comes before each check on requests, tweens and scene loads. Every test calls
 * Lobby.Start first and relies on fixture values: 1500 gold, 40 rubies and held missions 1, 2 and
 * 4.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Missions, guide missions and daily rewards.</summary>
public class MissionTests
{
    /// <summary>
    /// Ids of the held missions in slot order; tests compare whole sequences, so order matters as
    /// much as content.
    /// </summary>
    static List<int> Held() { return PlayerManager.GetInst().m_pMissionList.ConvertAll(m => m.m_iId); }

    /// <summary>
    /// Opens the mission panel and returns its grid, whose rows follow the held missions: row 0 is
    /// mission 1, row 2 is the distance mission 4.
    /// </summary>
    static Transform OpenMissions()
    {
        Lobby.Controller.OpenMissionPanel();
        return Lobby.Controller.m_pMissionPanel.GetComponent<LobbyScene_MissionPanel>().m_pMissionGrid.transform;
    }

    [Fact]
    public void MissionRowsShowTheirGoalPlaceProgressAndButton()
    {
        Lobby.Start();
        Transform grid = OpenMissions();
        Assert.Equal(3, grid.childCount);
        Assert.Equal("골드 500 생산", Lobby.Text(grid.GetChild(0), "MissionName"));
        Assert.True(grid.GetChild(0).Find("CompleteBtn").gameObject.activeSelf);
        Assert.Equal("완료", Lobby.Text(grid.GetChild(0), "ProgressBar/Label"));
        // Row 2 is mission 4, a distance goal at 120 of 300 metres, so the slider reads 120 / 300
        // = 0.4 and a close button is offered.
        Transform distance = grid.GetChild(2);
        Assert.Equal("지역 1", Lobby.Text(distance, "Place"));
        Assert.Equal("120m / 300m", Lobby.Text(distance, "ProgressBar/Label"));
        Assert.Equal(0.4f, distance.Find("ProgressBar/Progress").GetComponent<UISlider>().value, 3);
        Assert.True(distance.Find("CloseBtn").gameObject.activeSelf);
        Assert.Equal("400", Lobby.Text(distance, "Reward/Label"));
        Lobby.Controller.CloseMissionPanel();
        Assert.False(Lobby.Controller.m_pMissionPanel.activeSelf);

        // Mission 5 counts seconds: a progress of 75 formats as 0 hours, 1 minute, 15 seconds,
        // while its text shows the 120-second goal.
        MissionManager.MissionData time = MissionManager.GetInst().GetMissionData(5);
        time.m_iProgress = 75;
        Assert.Equal("00:01:15", MissionManager.GetInst().GetMissionProgressText(time));
        Assert.Equal("00:02:00 버티기", MissionManager.GetInst().GetMissionText(time));
    }

    [Fact]
    public void ChangingIsFreeOnceADayThenCostsRubies()
    {
        Lobby.Start();
        Transform grid = OpenMissions();
        UI_OkCancel confirm = Lobby.Controller.m_pFeedBackPanel.m_pOkCancelPanel;
        // The day's first change is free. Confirming sends closeId 4 with a picked openId and
        // refills the freed slot, so mission 1 stays first and the grid keeps three rows. It also
        // stamps the server time as the last free change.
        grid.GetChild(2).GetComponent<LobbyScene_MissionContent>().ChangeMission();
        Assert.Equal("무료로 미션을 바꿀까요?", Lobby.Text(confirm.transform, "Label"));
        confirm.OkBtn();
        Engine.Step();
        Assert.Contains("server: mission/change {\"closeId\":4,\"openId\":", Lobby.Output.ToString());
        Assert.Equal(1, Held()[0]);
        Assert.DoesNotContain(4, Held());
        Assert.Equal(1800000000, MissionManager.GetInst().m_iLastFreeMissionChangeTs);
        Assert.Equal(3, grid.childCount);

        // With the free change spent, the price is 10 rubies, taking 40 down to 30.
        grid.GetChild(1).GetComponent<LobbyScene_MissionContent>().ChangeMission();
        Assert.Equal("루비 10개로 미션을 바꿀까요?", Lobby.Text(confirm.transform, "Label"));
        confirm.OkBtn();
        Engine.Step();
        Assert.Equal(30, PlayerManager.GetInst().GetRuby());
        Assert.DoesNotContain(2, Held());

        // 9 rubies is one short, so only the shortage message appears.
        PlayerManager.GetInst().SetRuby(9);
        grid.GetChild(1).GetComponent<LobbyScene_MissionContent>().ChangeMission();
        Assert.Equal("루비가 부족합니다", Lobby.OkText());

        // Free again strictly after 24 hours.
        MissionManager.GetInst().m_iLastFreeMissionChangeTs = SubUtill.GetServerTime() - 86400;
        // At exactly 86400 seconds the free change is still spent; one more second frees it.
        Assert.False(MissionManager.GetInst().IsFreeChangeMission());
        MissionManager.GetInst().m_iLastFreeMissionChangeTs = SubUtill.GetServerTime() - 86401;
        Assert.True(MissionManager.GetInst().IsFreeChangeMission());
    }

    [Fact]
    public void CompletingSwapsTheMissionOnTheServerOrLocallyInTheTutorial()
    {
        Lobby.Start();
        Transform grid = OpenMissions();
        // Outside the tutorial, completion goes through the server: mission 1 leaves the list, its
        // 100 gold lands on the fixture's 1500, and the clear count reaches 5.
        grid.GetChild(0).GetComponent<LobbyScene_MissionContent>().OnClickComplete();
        Engine.Step();
        Assert.DoesNotContain(1, Held());
        Assert.Equal(1600, PlayerManager.GetInst().GetGold());                  // its 100 gold
        Assert.Equal(5, PlayerManager.GetInst().m_iMissionClearCnt);

        // With the tutorial unfinished, the same click swaps mission 1 for 901 locally and still
        // pays the gold. It advances the tutorial to step 2000, closes the panel and spawns a gold
        // icon that is gone after one second, with no mission/complete request.
        Lobby.Start(save => save["player"]["tutorialClear"] = false);
        grid = OpenMissions();
        grid.GetChild(0).GetComponent<LobbyScene_MissionContent>().OnClickComplete();
        Assert.Equal(new[] { 901, 2, 4 }, Held());
        Assert.Equal(1600, PlayerManager.GetInst().GetGold());
        Assert.Equal(2000, TutorialManager.Instance.GetNowStep());
        Assert.False(Lobby.Controller.m_pMissionPanel.activeSelf);
        Assert.NotNull(GameObject.Find("SceneController/GoldIcon"));
        Engine.Run(1f);
        Assert.Null(GameObject.Find("SceneController/GoldIcon"));
        Assert.DoesNotContain("mission/complete", Lobby.Output.ToString());
    }

    [Fact]
    public void ProgressIsBatchedOnceASecondByServerType()
    {
        // Mission 3 starts with a count of 5 in this save.
        Lobby.Start(save => save["missions"].AsArray().Add(new System.Text.Json.Nodes.JsonObject { ["missionId"] = 3, ["cnt"] = 5 }));
        MissionManager mm = MissionManager.GetInst();
        mm.IncreaseActiveMissionData(MissionManager.MissionType.TotalItem);            // type 0: sent as it goes
        mm.IncreaseActiveMissionData(MissionManager.MissionType.TotalItem, 0, 2);
        mm.IncreaseActiveMissionData(MissionManager.MissionType.TotalMonster, 0, 5);   // type 1, short of 30: kept
        // Nothing is sent within 0.9 seconds. Past one second the batch carries mission 2's count
        // of 6, but not mission 3's type 1 progress.
        Engine.Run(0.9f);
        Assert.DoesNotContain("mission/progress", Lobby.Output.ToString());
        Engine.Run(0.2f);
        Assert.Contains("server: mission/progress {\"cntPerId\":{\"2\":6}}", Lobby.Output.ToString());

        // A best distance of 250 with the once flag set falls short of mission 4's 300 metres, so
        // its progress drops back to 0.
        mm.SetActiveMissionData(MissionManager.MissionType.BestDistance, 250, 0, 1, true);   // once, short: back to 0
        Assert.Equal(0, mm.GetMissionData(4).m_iProgress);
        mm.GetMissionData(4).m_iProgress = 200;
        mm.SaveMissionProgressAfterExplore();                                          // type 1 sent, type 2 reset
        Engine.Step();
        // Mission 3's saved 5 plus the 5 monsters gives 10.
        Assert.Contains("server: mission/progress {\"cntPerId\":{\"3\":10}}", Lobby.Output.ToString());
        Assert.Equal(0, mm.GetMissionData(4).m_iProgress);
    }

    [Fact]
    public void EveryOpenConditionTypeAndTheSwapRules()
    {
        Lobby.Start();
        MissionManager mm = MissionManager.GetInst();
        // The boundary pairs show each comparison. Item space holds while free slots (20 - 8 = 12)
        // are below the value, so 13 passes and 12 fails. Upgradeable buildings and production
        // hold once the total reaches the value. Citizen count holds at 6 but not at 5.
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.AllowEverything, 0, 0));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.OpenedQuestId, 4, 5));     // 4 open, 5 locked
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.OpenedQuestId, 3, 4));
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.OpenedQuestId, 4, 99));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.RemainItemSpace, 13, 0));  // 20 slots, 8 used
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.RemainItemSpace, 12, 0));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.TotalPossibleUpgradeBuild, 4, 0));   // 3 + 1 + 0
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.TotalPossibleUpgradeBuild, 5, 0));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.SpecificPossibleUpgradeBuild, 1, 3));
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.SpecificPossibleUpgradeBuild, 2, 1));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.CitizenCntLess, 6, 0));
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.CitizenCntLess, 5, 0));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.UnlockedWorkshop, 0, 0));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.ProductionAmount, 35, 35));  // 20 + 15
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.ProductionAmount, 36, 40));
        Assert.True(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.OpenMissionQuestId, 4, 5));  // 5's quest condition pending
        // With the clear count at 5, the pair 2, 3 fails the quest check.
        PlayerManager.GetInst().m_iMissionClearCnt = 5;
        Assert.False(mm.CheckOpenTypeCondition(MissionManager.MissionOpenType.OpenMissionQuestId, 2, 3)); // 3 is open already

        // Picks are random, so twenty draws check that only missions not held and with satisfied
        // conditions come back.
        for (int i = 0; i < 20; i++)
            Assert.Contains(mm.PickNextMission(1).m_iId, new[] { 3, 5, 6, 8 });   // not held, conditions hold
        // Emptying the condition list leaves no candidate to open.
        mm.m_pOpenCondiList = new List<MissionManager.MissionOpenCondition>();
        Assert.Equal(1, mm.PickNextMission(1).m_iId);                            // none to give: the closed one again

        // The reply dictionary uses the same closeId and openId keys as the mission/change
        // request.
        Dictionary<string, object> swap = new Dictionary<string, object> { { "closeId", 99 }, { "openId", 7 } };
        mm.ParseMissionChangeData(swap);
        Assert.Equal(new[] { 7, 2, 4 }, Held());                  // an unknown closeId replaces slot 0
    }

    [Fact]
    public void GuideMissionsShowEachStepsLookAndTakeTheReward()
    {
        Lobby.Start();
        // The guide list shows three rows around the current step 2: a finished one, the current
        // cleared one with its ruby reward, and the next, locked one.
        Lobby.Controller.OpenGuideListPanel();
        Transform grid = Lobby.Controller.m_pGuideListPanel.transform.Find("MissionGrid");
        Assert.Equal(3, grid.childCount);
        LobbyScene_GuideMissionContent[] rows = grid.GetComponentsInChildren<LobbyScene_GuideMissionContent>();
        Assert.Equal("완료", Lobby.Text(rows[0].transform, "LockBack/Label"));
        Assert.True(rows[1].transform.Find("RewardBtn").gameObject.activeSelf);          // current and cleared
        Assert.False(rows[1].transform.Find("LockBack").gameObject.activeSelf);
        Assert.Equal("lobby_icon_ruby", rows[1].transform.Find("Sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("다음 가이드 미션", Lobby.Text(rows[2].transform, "LockBack/Label"));
        // The step's guide prefab is placed under its row at (0, -30, 0).
        Assert.Equal(new Vector3(0, -30, 0), rows[1].transform.Find("Guide_2(Clone)").localPosition);

        // Taking the reward moves the guide step to 3, adds 10 rubies to 40 and rebuilds the list,
        // so the count stays 3 and the new current row holds exactly one Guide_3 clone.
        rows[1].GetReward();
        Engine.Step();
        Assert.Equal(3, PlayerManager.GetInst().m_iGuideStep);
        Assert.Equal(50, PlayerManager.GetInst().GetRuby());                    // step 2's 10 rubies
        Assert.Equal(3, grid.childCount);                                       // the list reopened, not added to
        rows = grid.GetComponentsInChildren<LobbyScene_GuideMissionContent>();
        Assert.Single(rows[2].transform.Cast<Transform>(), t => t.name == "Guide_3(Clone)");
        Assert.False(rows[2].transform.Find("LockBack").gameObject.activeSelf);
        Assert.False(rows[2].transform.Find("RewardBtn").gameObject.activeSelf);        // not cleared yet
        // Step 3 is not cleared, so its reward request is never sent.
        rows[2].GetReward();
        Engine.Step();
        Assert.DoesNotContain("stepId\":3", Lobby.Output.ToString());

        // Opening a guide from the guide grid hides the list; closing the guide panel shows it
        // again.
        LobbyScene_GuideListContent guide = Lobby.Controller.m_pGuideListPanel.transform.Find("GuideGrid").GetChild(1).GetComponent<LobbyScene_GuideListContent>();
        Assert.Equal("가이드 2", Lobby.Text(guide.transform, "Label"));
        guide.OpenGuide();
        Assert.False(Lobby.Controller.m_pGuideListPanel.activeSelf);
        Lobby.Controller.m_pGuidePanel.GetComponent<LobbyScene_GuidePanel>().ClosePanel();
        Assert.True(Lobby.Controller.m_pGuideListPanel.activeSelf);
    }

    [Fact]
    public void TheFirstLoginOfADayGrantsTheNextDailyRewardAndAnimatesItOnce()
    {
        // A last login one day back makes this the day's first login, so the panel opens and day
        // 4's 1000 gold lands on 1500.
        Lobby.Start(save => save["player"]["lastLoginDay"] = Lobby.Today - 1);
        Assert.True(Lobby.Controller.m_pDailyRewardPanel.activeSelf);
        Assert.Equal(2500, PlayerManager.GetInst().GetGold());                  // day 4: 1000 gold
        Transform grid = Lobby.Controller.m_pDailyRewardPanel.GetComponent<LobbyScene_DailyRewardPanel>().m_pDailyRewardGrid.transform;
        Assert.Equal(7, grid.childCount);
        // Row 1, an earlier day, is checked and row 4, a later one, is not; today is row 3.
        Assert.True(grid.GetChild(1).Find("Checker").gameObject.activeSelf);
        Assert.False(grid.GetChild(4).Find("Checker").gameObject.activeSelf);
        Assert.Equal("lobby_icon_randombox", grid.GetChild(2).Find("RewardImg/Img").GetComponent<UISprite>().spriteName);   // day 3's box
        Transform today = grid.GetChild(3).Find("Checker");
        // With the reward flag set, OpenPanel(false) starts today's checker at scale 2 and clears
        // the flag, so the animation plays once. After 1.6 seconds scale and alpha have settled at
        // 1.
        PlayerManager.GetInst().m_isGetDailyReward = true;
        Lobby.Controller.m_pDailyRewardPanel.GetComponent<LobbyScene_DailyRewardPanel>().OpenPanel(false);
        Assert.Equal(2f, today.localScale.x);
        Assert.False(PlayerManager.GetInst().m_isGetDailyReward);
        Engine.Run(1.6f);
        Assert.Equal(1f, today.localScale.x, 3);
        Assert.Equal(1f, today.GetComponent<UISprite>().alpha, 3);

        // Closed after OpenPanel(false), the setting panel stays hidden; after OpenPanel(true),
        // closing returns to it.
        Lobby.Controller.m_pDailyRewardPanel.GetComponent<LobbyScene_DailyRewardPanel>().ClosePanel();
        Assert.False(Lobby.Controller.m_pSettingPanel.activeSelf);
        Lobby.Controller.m_pDailyRewardPanel.GetComponent<LobbyScene_DailyRewardPanel>().OpenPanel(true);
        Assert.Equal(1f, today.localScale.x, 3);                                        // no second animation
        Lobby.Controller.m_pDailyRewardPanel.GetComponent<LobbyScene_DailyRewardPanel>().ClosePanel();
        Assert.True(Lobby.Controller.m_pSettingPanel.activeSelf);

        // The second login of the day grants nothing; the first of the next day grants day 5.
        SceneManager.LoadScene("TitleScene");
        // Reloading from the title scene on the same day shows no panel; moving the server clock
        // one day past 1800000000 grants day 5.
        Engine.Run(2f);
        Assert.False(Lobby.Controller.m_pDailyRewardPanel.activeSelf);
        Lobby.Server.Clock = () => 1800000000 + 60 * 60 * 24;
        SceneManager.LoadScene("TitleScene");
        Engine.Run(2f);
        Assert.True(Lobby.Controller.m_pDailyRewardPanel.activeSelf);
        Assert.Equal(5, PlayerManager.GetInst().m_iLastDailyRewardDay);
    }
}
