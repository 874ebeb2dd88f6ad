/*
 * Exercises the lobby controller's popups and entry steps on a freshly booted lobby: box rewards,
 * the feedback panel's dialogs, the loading popup, the starter package purchase, the ad box, and
 * the mission alarm. Every test starts with Lobby.Start, so the static managers and the server are
 * rebuilt each time. Server answers land only on Engine.Step or Engine.Run, so each test checks
 * state before and after that point.
 */
using UnityEngine;
using Xunit;

/// <summary>The lobby's popups and entry steps, through the controller as the host loads it.</summary>
public class LobbyControllerTests
{
    /// <summary>
    /// Shorthand for reading a panel script off the GameObject the controller exposes.
    /// </summary>
    static T Panel<T>(GameObject panel) { return panel.GetComponent<T>(); }

    [Fact]
    public void BossBoxOpensTheRewardResultAndRandomBoxPlaysTheAd()
    {
        Lobby.Start();
        LobbyScene_Controller lobby = Lobby.Controller;
        Assert.NotNull(lobby.m_pLobbyRandomAdBoxObj);

        lobby.m_pBoxRewardInfoPanel.SetActive(true);
        // The panel is activated first, so OpenPanel works on a visible object, as the lobby does
        // before opening it.
        Panel<LobbyScene_BoxRewardInfoPanel>(lobby.m_pBoxRewardInfoPanel).OpenPanel(LobbyScene_BoxRewardInfoPanel.PanelState.BossClear);
        Panel<LobbyScene_BoxRewardInfoPanel>(lobby.m_pBoxRewardInfoPanel).OkBtn();
        Assert.False(lobby.m_pBoxRewardInfoPanel.activeSelf);
        Assert.True(lobby.m_pRewardResultPanel.activeSelf);
        Panel<LobbyScene_RewardResultPanel>(lobby.m_pRewardResultPanel).ClosePanel();

        // The random box uses the same info panel as the boss box, but shows its close button as
        // well.
        lobby.OpenLobbyRandomBox();
        Assert.True(lobby.m_pBoxRewardInfoPanel.transform.Find("CloseBtn").gameObject.activeSelf);
        Panel<LobbyScene_BoxRewardInfoPanel>(lobby.m_pBoxRewardInfoPanel).OkBtn();
        // The ad plays over time, so the engine runs briefly before the drawn reward and the
        // result panel are checked.
        Engine.Run(0.2f);
        Assert.Equal(RewardManager.Type.Item, RewardManager.GetInst().m_lParseRewardDataList[0].m_eType);   // an item drawn
        // Unity's == treats a destroyed object as null, while Assert.Null would see the live
        // reference, so the destroyed ad box is checked this way.
        Assert.True(lobby.m_pLobbyRandomAdBoxObj == null);
        Assert.False(lobby.m_pBoxRewardInfoPanel.activeSelf);
        Assert.True(lobby.m_pRewardResultPanel.activeSelf);
    }

    [Fact]
    public void PopupsShowTheirTextsAndCloseWithTheirBackground()
    {
        Lobby.Start();
        UI_FeedbackPanel feedback = Lobby.Controller.m_pFeedBackPanel;

        feedback.OpenImgOkPanel("title", "warning", "img_1", UI_ImgOk.State.Normal);
        Assert.Equal("warning", feedback.m_pImgOkPanel.transform.Find("Warning").GetComponent<UILabel>().text);
        Assert.Equal("img_1", feedback.m_pImgOkPanel.transform.Find("Img").GetComponent<UISprite>().spriteName);
        feedback.m_pImgOkPanel.OkBtn();
        // Closing a dialog must also hide the shared black background, otherwise it would stay
        // over the lobby.
        Assert.False(feedback.m_pImgOkPanel.gameObject.activeSelf || feedback.m_pBlackBack.activeSelf);

        Lobby.Controller.OpenOkCancelPanel("sure?", UI_OkCancel.State.MissionChange, false);
        Assert.Equal("sure?", Lobby.Text(feedback.m_pOkCancelPanel.transform, "Label"));
        feedback.m_pOkCancelPanel.CancelBtn();
        Assert.False(feedback.m_pOkCancelPanel.gameObject.activeSelf || feedback.m_pBlackBack.activeSelf);

        Lobby.Controller.OpenOkPanel("done");
        Assert.True(feedback.m_pBlackBack.activeSelf);
        feedback.m_pOkPanel.OkBtn();
        Assert.False(feedback.m_pOkPanel.gameObject.activeSelf || feedback.m_pBlackBack.activeSelf);
    }

    [Fact]
    public void TheLoadingPopupShowsWhileARequestRuns()
    {
        Lobby.Start();
        UI_FeedbackPanel feedback = Lobby.Controller.m_pFeedBackPanel;
        // Any request raises the loading popup at once, and it stays until the step delivers the
        // answer.
        Lobby.Controller.m_pLobbyWebRequest.SetNationCode(1);
        Assert.True(feedback.m_pLoadingPanel.activeSelf);
        Assert.Equal("불러오는 중", feedback.m_pLoadingPanel.transform.GetChild(0).GetComponent<UILabel>().text);
        Engine.Step();
        Assert.False(feedback.m_pLoadingPanel.activeSelf);
    }

    [Fact]
    public void TheStarterPackageIsRefusedAsUnpaidAndAPaidOneIsConfirmed()
    {
        Lobby.Start();
        UI_FeedbackPanel feedback = Lobby.Controller.m_pFeedBackPanel;
        feedback.OpenStarterPackage();
        Assert.True(feedback.m_pStaterPackagePanel.activeSelf && feedback.isStaterPackBuying);
        // With the store reporting the package unpaid, the client refuses before contacting the
        // server: no purchase/inapp request appears.
        feedback.StaterPackageOkBtn();
        Assert.Equal("구매하지 못했습니다 (unpaid)", feedback.m_pOkPanel.transform.Find("Label").GetComponent<UILabel>().text);
        Assert.DoesNotContain("purchase/inapp", Lobby.Output.ToString());
        feedback.CloseStarerPackage();
        Assert.False(feedback.isStaterPackBuying);

        // A made-up receipt is refused; a paid one grants the package once.
        Lobby.Controller.m_pLobbyWebRequest.InAppPurchase("starter_package", "starter_package-1");
        Engine.Step();
        Assert.Equal("서버 오류 (3)", Lobby.OkText());
        // The paid flag lives in a static store shared by all tests, so the finally block puts it
        // back even when an assertion fails.
        Billing.Store.SetPaidForTest(true);
        try
        {
            feedback.StaterPackageOkBtn();
            Engine.Step();
            Assert.True(Lobby.Controller.m_pRewardResultPanel.activeSelf);
            Assert.Equal(6500, PlayerManager.GetInst().GetGold());
            // Rubies start at 40, so the package adds 100.
            Assert.Equal(140, PlayerManager.GetInst().GetRuby());
            Assert.Contains(InventoryManager.GetInst().m_lItemInventory, i => i.m_iId == 12);
            // Buying again with the same paid state is rejected by the server, and the gold stays
            // at 6500, so the package is granted only once.
            feedback.StaterPackageOkBtn();
            Engine.Step();
        }
        finally { Billing.Store.SetPaidForTest(false); }
        Assert.Equal("서버 오류 (3)", Lobby.OkText());
        Assert.Equal(6500, PlayerManager.GetInst().GetGold());
    }

    [Fact]
    public void WithoutADailyRewardTheStepCheckMakesTheAdBoxOnce()
    {
        // Lobby.Start marks today's login as done, so no daily reward panel opens and the ad box
        // is made during entry.
        Lobby.Start();
        LobbyScene_Controller lobby = Lobby.Controller;
        Assert.False(lobby.m_pDailyRewardPanel.activeSelf);
        GameObject box = lobby.m_pLobbyRandomAdBoxObj;
        Assert.NotNull(box);
        lobby.LobbySceneStepCheck();
        // Running the step check again keeps the same box instead of making a second one.
        Assert.Same(box, lobby.m_pLobbyRandomAdBoxObj);
    }

    [Fact]
    public void TheAlarmShowsWhileACompletedMissionIsUnacknowledged()
    {
        Lobby.Start();
        LobbyScene_Alarm alarm = Lobby.Controller.m_pLobbyAlarm;
        // On entry no mission is complete yet, so the alarm stays off.
        Assert.False(alarm.m_pMissionAlarm.activeSelf);                         // checked on entering the lobby
        MissionManager.GetInst().SetActiveMissionData(MissionManager.MissionType.BestDistance, 300, 0, 1);
        // The alarm is not event driven: it only updates when CompleteMissionCheck runs.
        alarm.CompleteMissionCheck();
        Assert.True(alarm.m_pMissionAlarm.activeSelf);
    }
}
