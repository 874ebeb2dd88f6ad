/*
 * Drives the lobby's citizen panels through their public buttons and checks what cells, labels and
 * managers show after each step. Each test boots with Lobby.Start, sometimes editing the save
 * first, then opens a panel on the one LobbyScene_Controller. Icons and sort buttons that the
 * scene would hold are made at the controller's paths with Engine.FindOrMake and given their
 * component by hand. Engine.Step runs once after an OK or a cell click before the managers are
 * read. Names reads the shown cells, so order assertions test the grid, not the lists behind it.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Citizen lists, mutants, banish points and customizing, through the lobby.</summary>
public class CitizenTests
{

    /// <summary>The names the active cells show, in order.</summary>
    static List<string> Names(UIReuseGrid grid)
    {
        // Enumerating a Transform walks a copy of its children in sibling order; cells that are
        // not activeSelf are left out, so spare cells in the grid add no names.
        List<string> names = new List<string>();
        foreach (Transform cell in grid.transform)
            if (cell.gameObject.activeSelf) names.Add(Lobby.Text(cell, "Name"));
        return names;
    }

    /// <summary>Stage id's icon on the open map select panel, as the scene places it.</summary>
    static LobbyScene_MapSelectContent Stage(int id)
    {
        // The icon is made under the map select panel as the scene places it, its id is set, and
        // the panel is opened, so a later OnClick acts as a click on an open map select.
        LobbyScene_MapSelectContent stage = Engine.FindOrMake("SceneController/m_pMapSelectPanel/Map" + id).AddComponent<LobbyScene_MapSelectContent>();
        stage.m_iMapId = id;
        Lobby.Controller.OpenMapSelectPanel();
        return stage;
    }

    static LobbyScene_CitizenListPanel Open(LobbyScene_CitizenListPanel.PanelState state)
    {
        // Every state reuses one panel object, so each call returns the same component and a test
        // can keep one reference across states.
        Lobby.Controller.OpenCitizenListPanel(state, true);
        return Lobby.Controller.m_pCitizenListPanel.GetComponent<LobbyScene_CitizenListPanel>();
    }

    [Fact]
    public void EachStateListsTheCitizensItsRulesAdmit()
    {
        Lobby.Start();
        LobbyScene_CitizenListPanel list = Open(LobbyScene_CitizenListPanel.PanelState.AllShow);
        Assert.Equal(new[] { "Cleo", "Ben", "Eli", "Ada", "Dov" }, Names(list.m_pReuseGrid));
        Assert.Equal("전체 시민", Lobby.Text(list.transform, "Title"));
        Assert.False(list.transform.Find("AllRemoveBtn").gameObject.activeSelf);

        // The return is dropped: list already holds this panel's component, now redrawn for
        // Create.
        Open(LobbyScene_CitizenListPanel.PanelState.Create);                // not placed, not exploring
        Assert.Equal(new[] { "Cleo", "Eli" }, Names(list.m_pReuseGrid));
        list.ClosePanel();
        // Closed from Create the panel goes back to the room panel; the same ClosePanel after a
        // stage click goes back to map select instead.
        Assert.True(Lobby.Controller.m_pRoomPanel.activeSelf);

        Open(LobbyScene_CitizenListPanel.PanelState.PvP);                   // only the workshop floor excludes
        Assert.Equal(new[] { "Cleo", "Eli", "Ada" }, Names(list.m_pReuseGrid));
        Assert.True(list.transform.Find("SendPvP").gameObject.activeSelf);

        // A click on stage 3's icon (level 3 and up) lists who can explore it.
        Stage(3).OnClick();
        Assert.False(Lobby.Controller.m_pMapSelectPanel.activeSelf);
        Assert.True(list.gameObject.activeSelf);
        Assert.Equal(new[] { "Cleo", "Eli" }, Names(list.m_pReuseGrid));
        Assert.Equal("지역 3 (Lv.3)", Lobby.Text(list.transform, "SelectMap"));
        Assert.False(list.transform.Find("SendPvP").gameObject.activeSelf);
        list.ClosePanel();
        Assert.True(Lobby.Controller.m_pMapSelectPanel.activeSelf);

        Open(LobbyScene_CitizenListPanel.PanelState.ExploreWait);           // the one waiter: a prompt
        Assert.Equal(new[] { "Eli" }, Names(list.m_pReuseGrid));
        Assert.Equal("귀환할 시민을 선택하세요", Lobby.Text(list.transform, "Empty"));

        // Characters 103 and 105 leave the roster directly (105 is Eli, as the auto-explore test
        // shows), and Live reads the changed roster when it opens, finds no one and shows its
        // empty message.
        PlayerManager.GetInst().m_lCharacterList.RemoveAll(c => c.m_iId == 103 || c.m_iId == 105);
        Open(LobbyScene_CitizenListPanel.PanelState.Live);
        Assert.Empty(Names(list.m_pReuseGrid));
        Assert.Equal("입주할 시민이 없습니다", Lobby.Text(list.transform, "Empty"));
    }

    [Fact]
    public void EachSortKeyGoesBothWaysAndCellsFollowTheOrder()
    {
        Lobby.Start();
        LobbyScene_CitizenListPanel list = Open(LobbyScene_CitizenListPanel.PanelState.AllShow);
        Assert.Equal("내림차순", Lobby.Text(list.transform, "SortRankBtn/Label"));   // Up: highest level first
        list.UpdateSortRankBtn();                                           // Down: lowest level first
        Assert.Equal(new[] { "Dov", "Ada", "Eli", "Ben", "Cleo" }, Names(list.m_pReuseGrid));
        Assert.Equal("오름차순", Lobby.Text(list.transform, "SortRankBtn/Label"));
        Assert.Equal("invasion_button_down", list.transform.Find("SortRankBtn").GetComponent<UIButton>().normalSprite);
        // SetSortType keeps the direction, still Down after the toggle above, so Name gives A to
        // Z; toggling again gives Z to A, so Up sorts names descending as it does levels.
        list.SetSortType(LobbyScene_CitizenListPanel.SortType.Name);
        Assert.Equal(new[] { "Ada", "Ben", "Cleo", "Dov", "Eli" }, Names(list.m_pReuseGrid));
        list.UpdateSortRankBtn();
        Assert.Equal(new[] { "Eli", "Dov", "Cleo", "Ben", "Ada" }, Names(list.m_pReuseGrid));
        list.SetSortType(LobbyScene_CitizenListPanel.SortType.Job);
        Assert.Equal("Eli", Names(list.m_pReuseGrid)[0]);
        list.SetSortType(LobbyScene_CitizenListPanel.SortType.Happiness);
        Assert.Equal(new[] { "Eli", "Ada", "Cleo", "Dov", "Ben" }, Names(list.m_pReuseGrid));
        list.SetSortType(LobbyScene_CitizenListPanel.SortType.Ability);
        Assert.Equal("Cleo", Names(list.m_pReuseGrid)[0]);
        // State is reversed: under Up the lowest state rank comes first (Ben is hurt and sad).
        list.SetSortType(LobbyScene_CitizenListPanel.SortType.State);
        Assert.Equal("Ben", Names(list.m_pReuseGrid)[4]);
        Assert.Equal("상태", Lobby.Text(list.transform, "SortListBtn/Label"));

        // Each shown cell's data index equals its sibling position, 0 to 4, so the cells
        // themselves follow the order; all five children exist already, since GetChild on a
        // placeholder parent would make blank ones.
        for (int i = 0; i < 5; i++)
            Assert.Equal(i, list.m_pReuseGrid.transform.GetChild(i).GetComponent<LobbyScene_CitizenListContent>().GetCellData().Index);

        // The button is made under the panel's sort type list and given its type before the click;
        // OnClick picks Level and closes the list, and after the two toggles above the direction
        // is Up again, so Cleo, the highest level, leads as at the start.
        LobbyScene_CitizenListSortContent sortButton = Engine.FindOrMake("SceneController/m_pCitizenListPanel/m_pSortTypeList/Level").AddComponent<LobbyScene_CitizenListSortContent>();
        list.SortTypeBtn();
        Assert.True(list.m_pSortTypeList.activeSelf);
        sortButton.m_eSortType = LobbyScene_CitizenListPanel.SortType.Level;
        sortButton.OnClick();
        Assert.False(list.m_pSortTypeList.activeSelf);
        Assert.Equal("Cleo", Names(list.m_pReuseGrid)[0]);
    }

    [Fact]
    public void WaitingCitizensCountRedOnlyAboveTheMaxAndRemovingAllBanishesThem()
    {
        Lobby.Start(save =>
        {
            // A JsonNode can have only one parent, so each added entry is a DeepClone of the first
            // waiter; the save's three waiters include two mutants, which the count leaves out, so
            // the four clones make 5/5.
            for (int i = 0; i < 4; i++) save["waitCharacters"].AsArray().Add(save["waitCharacters"][0].DeepClone());
        });
        LobbyScene_CitizenListPanel list = Open(LobbyScene_CitizenListPanel.PanelState.InComeWait);
        Assert.Equal("5/5", Lobby.Text(list.transform, "Count"));
        // Five of five is not above the maximum, so the count keeps its normal colour; only six
        // turns it red.
        Assert.Equal(new Color(0.94f, 0.94f, 0.94f), list.transform.Find("Count").GetComponent<UILabel>().color);
        // The same entry goes straight into the manager's list a second time, and
        // UpdateCitizenList(true) redraws the panel from it, giving six of five.
        PlayerManager.GetInst().m_lWaitCharacterList.Add(PlayerManager.GetInst().m_lWaitCharacterList[0]);
        list.UpdateCitizenList(true);
        Assert.Equal(new Color(0.9f, 0.21f, 0.21f), list.transform.Find("Count").GetComponent<UILabel>().color);

        list.AllRemoveBtn();
        UI_BanishOkCancel prompt = Lobby.Controller.m_pFeedBackPanel.m_pBanishOkCancelPanel;
        // The prompt counts the same six non-mutant waiters the count label showed.
        Assert.Equal("대기 시민 6명을 모두 추방할까요?", Lobby.Text(prompt.transform, "Label1"));
        Assert.Equal("추방 포인트 12 획득", Lobby.Text(prompt.transform, "Label2"));   // six level-1 citizens, 2 each
        prompt.OkBtn();
        Engine.Step();
        Assert.Equal(2, PlayerManager.GetInst().m_lWaitCharacterList.Count);     // the two mutants stay
        Assert.Equal(40, PlayerManager.GetInst().GetBanishPoint());
        // The two mutants remain in the list, yet the count reads 0/5, again leaving mutants out.
        Assert.Equal("0/5", Lobby.Text(list.transform, "Count"));
    }

    [Fact]
    public void MutantsListByPollutionAndLeaveTogether()
    {
        Lobby.Start();
        Lobby.Controller.OpenMutationListPanel(LobbyScene_MutationListPanel.PanelState.Cure, true);
        LobbyScene_MutationListPanel list = Lobby.Controller.m_pMutationListPanel.GetComponent<LobbyScene_MutationListPanel>();
        Assert.Equal(new[] { "Mutant B", "Mutant A" }, Names(list.m_pReuseGrid));
        Assert.Equal("오염도 5", Lobby.Text(list.m_pReuseGrid.transform.GetChild(0), "PollutionLevel"));
        list.UpdateSortRankBtn();
        Assert.Equal(new[] { "Mutant A", "Mutant B" }, Names(list.m_pReuseGrid));

        list.AllRemoveBtn();
        Lobby.Controller.m_pFeedBackPanel.m_pBanishOkCancelPanel.OkBtn();
        Engine.Step();
        Assert.Empty(Names(list.m_pReuseGrid));
        // Banish points are still 30 here, the value the banish point test also starts from.
        Assert.Equal(30, PlayerManager.GetInst().GetBanishPoint());           // mutants give none

        TutorialManager.Instance.StartTutorial();
        TutorialManager.Instance.NextStep();
        TutorialManager.Instance.NextStep();
        list.ClosePanel();
        // The tutorial is started and advanced twice before ClosePanel, and the step read here is
        // the one ClosePanel leaves; the room panel still opens as it does outside the tutorial.
        Assert.Equal(4000, TutorialManager.Instance.GetNowStep());
        Assert.True(Lobby.Controller.m_pRoomPanel.activeSelf);
    }

    [Fact]
    public void AnAutoExploreCitizenGoesToTheSelectedThema()
    {
        // With the name Dov, Up by name (Z to A) would give Eli then Dov, the same as the level
        // order, so the rename makes the name sort visible.
        Lobby.Start(save => save["characters"][3]["name"] = "Zed");               // Dov
        // The selected thema is set before the panel opens, and the choice made below is written
        // to thema 2's data.
        MapManager.GetInst().SetNowSelectThema(2);
        Lobby.Controller.OpenAutoExploreCitizenListPanel(LobbyScene_AutoExploreCitizenListPanel.PanelState.AutoExploreAlram, true);
        LobbyScene_AutoExploreCitizenListPanel panel = Lobby.Controller.m_pAutoExploreCitizenListPanel.GetComponent<LobbyScene_AutoExploreCitizenListPanel>();
        // The job grid's second icon is job 4's, one of the two jobs this list admits.
        Assert.Equal("lobby_icon_facilities_4", panel.m_pJobGrid.transform.GetChild(1).GetComponent<UISprite>().spriteName);
        Assert.Equal(new[] { "Eli", "Zed" }, Names(panel.m_pReuseGrid));       // jobs 3 and 4, highest level first
        LobbyScene_ChallengeCitizenListSortContent byName = Engine.FindOrMake("SceneController/m_pAutoExploreCitizenListPanel/m_pSortTypeList/Name").AddComponent<LobbyScene_ChallengeCitizenListSortContent>();
        byName.m_eSortType = LobbyScene_AutoExploreCitizenListPanel.SortType.Name;
        byName.OnClick();                                                     // sorts the panel it stands in
        Assert.Equal(new[] { "Zed", "Eli" }, Names(panel.m_pReuseGrid));       // Up: Z before A
        panel.UpdateSortRankBtn();
        Assert.Equal(new[] { "Eli", "Zed" }, Names(panel.m_pReuseGrid));

        // After the toggle above, the first cell is Eli, character 105; one click and one
        // Engine.Step give thema 2 that citizen with state 1, and the panel yields to the
        // auto-explore list.
        panel.m_pReuseGrid.transform.GetChild(0).GetComponent<LobbyScene_CitizenListContent>().OnClick();
        Engine.Step();
        Assert.Equal(105, MapManager.GetInst().GetMapThemaData(2).m_iAECharacterSrl);
        Assert.Equal(1, MapManager.GetInst().GetMapThemaData(2).m_iAECharacterState);
        Assert.True(Lobby.Controller.m_pAutoExploreListPanel.activeSelf);
        Assert.False(panel.gameObject.activeSelf);

        Stage(6).OnClick();                                                   // locked: selected, map select stays
        Assert.True(Lobby.Controller.m_pMapSelectPanel.activeSelf);
        Lobby.Controller.CloseMapSelectPanel();                               // level 5, jobs 1 and 4: none
        Lobby.Controller.OpenAutoExploreCitizenListPanel(LobbyScene_AutoExploreCitizenListPanel.PanelState.ChallengeExplore, true);
        Assert.Empty(Names(panel.m_pReuseGrid));
        Assert.Equal("탐사할 시민이 없습니다", Lobby.Text(panel.transform, "Empty"));
        panel.ClosePanel();
        // Map select was closed above, so its being active here shows that ClosePanel in
        // ChallengeExplore state reopens it.
        Assert.True(Lobby.Controller.m_pMapSelectPanel.activeSelf);
    }

    [Fact]
    public void BanishPointsTweenAndBuyADraw()
    {
        Lobby.Start();
        PlayerManager.GetInst().m_lWaitCharacterList.RemoveAll(c => c.m_pData.m_iGrade == 2);
        Lobby.Controller.OpenBanishPointPanel(LobbyScene_BanishPointPanel.PanelState.waitCitizenList);
        LobbyScene_BanishPointPanel panel = Lobby.Controller.m_pBanishPointPanel.GetComponent<LobbyScene_BanishPointPanel>();
        Assert.Equal("추방 포인트 20점마다 뽑기 1회", Lobby.Text(panel.transform, "Label (1)"));
        // The remaining draws read 1 at once, since 30 points at 20 per draw make one, while the
        // bar reaches 30 / 100 and the slider 0.3 only after Engine.Run lets its tween play for
        // 1.1 seconds.
        Assert.Equal("1", panel.m_pRemainCount.text);
        Engine.Run(1.1f);
        Assert.Equal("30 / 100", panel.m_pBanishPointLabel.text);
        Assert.Equal(0.3f, panel.m_pBanishPointSlider.value, 3);

        int items = InventoryManager.GetInst().m_lItemInventory.Sum(i => i.m_iCount);
        // One draw spends 20 of the 30 points, leaving 10, and adds one to the summed item counts
        // whatever item it gives.
        panel.RewardBtn();
        Engine.Step();
        Assert.Equal(10, PlayerManager.GetInst().GetBanishPoint());
        Assert.Equal(items + 1, InventoryManager.GetInst().m_lItemInventory.Sum(i => i.m_iCount));   // one item drawn
        Assert.True(Lobby.Controller.m_pRewardResultPanel.activeSelf);
        // With 10 points left, below the 20 a draw costs, the second press only opens the OK
        // message.
        panel.RewardBtn();
        Assert.Equal("추방 포인트가 부족합니다", Lobby.OkText());
        panel.ClosePanel();
        Assert.False(Lobby.Controller.m_pCitizenListPanel.activeSelf);         // no citizen waits
    }

    [Fact]
    public void CustomizingChangesTheCitizensLook()
    {
        Lobby.Start();
        LobbyScene_Controller lobby = Lobby.Controller;
        lobby.m_pSelectCharacter = PlayerManager.GetInst().m_lCharacterList[0];     // Ada: hair 1, skin 1, woman
        lobby.OpenCitizenInfoPanel(LobbyScene_CitizenInfoPanel.PanelState.Normal);
        lobby.OpenCustomizeCharacterPanel(CustomizeCharacterPanel.Type.Hair);
        Transform table = lobby.m_pCustomizeCharacterPanel.transform.Find("Scroll View/Table");
        // The hair table has four cells and the first carries Applying for Ada's hair 1, so cell i
        // stands for hair i+1, as the id 2 sent below for cell 1 confirms; childCount is read
        // first because GetChild on a placeholder table would make missing cells blank.
        Assert.Equal(4, table.childCount);
        Assert.True(table.GetChild(0).Find("Applying").gameObject.activeSelf);
        Assert.Equal("20", Lobby.Text(table.GetChild(1), "Cube/Cost"));

        lobby.m_pCustomizeCharacterPanel.OnClick_Skin();
        Assert.True(table.GetChild(3).Find("NewAlram").gameObject.activeSelf);
        table.GetChild(3).GetComponent<CustomizeCharacterContent>().OnClick_Cube();   // 50 rubies of 40
        Assert.Equal("루비가 부족합니다", Lobby.Text(lobby.m_pFeedBackPanel.m_pOkPanel.transform, "Label"));

        lobby.m_pCustomizeCharacterPanel.OnClick_Hair();
        // Cell 1 asks for confirmation at its cost of 20; OK and one Engine.Step send
        // character/customize with type 0 from the Hair tab and id 2, set the hair, leave 40 - 20
        // = 20 rubies and move Applying to cell 1.
        table.GetChild(1).GetComponent<CustomizeCharacterContent>().OnClick_Cube();
        Assert.Equal("Ada의 헤어을(를) 바꿀까요? (루비 20)", Lobby.Text(lobby.m_pFeedBackPanel.m_pOkCancelPanel.transform, "Label"));
        lobby.m_pFeedBackPanel.m_pOkCancelPanel.OkBtn();
        Engine.Step();
        Assert.Contains("server: character/customize {\"characterSrl\":101,\"type\":0,\"id\":2}", Lobby.Output.ToString());
        Assert.Equal(2, lobby.m_pSelectCharacter.m_pData.m_iHairId);
        Assert.Equal(20, PlayerManager.GetInst().GetRuby());
        Assert.True(table.GetChild(1).Find("Applying").gameObject.activeSelf);

        lobby.m_pCustomizeCharacterPanel.OnClick_Random();
        table.GetChild(0).GetComponent<CustomizeCharacterContent>().OnClick_AD();
        // The hair is set to 0 before OK, so the 1 to 4 check passes only if the OK draws a hair
        // from the table and writes it.
        lobby.m_pSelectCharacter.m_pData.m_iHairId = 0;
        lobby.m_pFeedBackPanel.m_pOkCancelPanel.OkBtn();
        Engine.Step();
        Assert.InRange(lobby.m_pSelectCharacter.m_pData.m_iHairId, 1, 4);             // a drawn hair of the table
        // Hide goes back to the citizen info panel the customize panel was opened from.
        lobby.m_pCustomizeCharacterPanel.Hide();
        Assert.True(lobby.m_pCitizenInfoPanel.activeSelf);
    }
}
