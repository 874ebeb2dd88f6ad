/*
 * Exercises the occupation map and its side panels in the lobby. Each test starts the lobby, opens
 * the map through Lobby.Controller and checks text, sprites and layout, or follows buttons into
 * the inventory, guide, citizen info and occupation info panels and back. The curing test also
 * confirms a cost dialog and reads gold and RP afterwards. The fixture has 11 sites with 3 cleared
 * and five citizens, of whom Dov is exploring.
 */
using UnityEngine;
using Xunit;

/// <summary>The occupation map, its citizens, curing RP and the room info row.</summary>
public class OccupationTests
{

    /// <summary>
    /// Opens the map and returns its component; calling it again rebuilds the site list rather than
    /// adding to it.
    /// </summary>
    static LobbyScene_OccupationPanel OpenMap()
    {
        Lobby.Controller.OpenOccupationPanel();
        return Lobby.Controller.m_pOccupationSelectPanel.GetComponent<LobbyScene_OccupationPanel>();
    }

    [Fact]
    public void TheMapShowsTotalsStaggeredSitesAndTheClearedShare()
    {
        Lobby.Start();
        LobbyScene_OccupationPanel map = OpenMap();
        Assert.Equal("Survivor의 부대", Lobby.Text(map.transform, "MyGroupName"));
        Assert.Equal("공격력 332", Lobby.Text(map.transform, "Ap"));
        Assert.Equal("방어력 170 / 317", Lobby.Text(map.transform, "Dp"));
        Transform sites = map.m_pOccupationScrollView.transform;
        Assert.Equal(11, sites.childCount);
        // The 5-site row starts further left than the 4-site row (-230 against -171), and the
        // third row sits two row heights of 101.5 below 280.
        Assert.Equal(-171f, sites.GetChild(0).localPosition.x);               // rows of 4, 5, then 2
        Assert.Equal(-230f, sites.GetChild(4).localPosition.x);
        Assert.Equal(280f - 101.5f * 2, sites.GetChild(9).localPosition.y);
        Assert.Equal("invasion_map_clear", sites.GetChild(2).GetComponent<UISprite>().spriteName);
        Assert.Equal("invasion_map_open", sites.GetChild(3).GetComponent<UISprite>().spriteName);
        Assert.Equal("invasion_maph_lock", sites.GetChild(4).GetComponent<UISprite>().spriteName);
        // 3 of 11 cleared is 27.27 percent, shown truncated as 27%.
        Assert.Equal("27%", Lobby.Text(map.transform, "ProgressRate/Progress/Label"));   // 3 of 11, cut down
        OpenMap();
        Assert.Equal(11, sites.childCount);                                    // rebuilt, not added to

        // The active site opens its info; a later one lists its rewards.
        for (int i = 0; i < 3; i++) Engine.FindOrMake("SceneController/m_pOccupationSelectPanel/m_pInvasionRewardBack/Rewards/Slot" + i);
        sites.GetChild(4).GetComponent<LobbyScene_OccupationContent>().OnClick();
        Transform rewards = map.m_pInvasionRewardBack.transform.Find("Rewards");
        Assert.Equal("X 500", Lobby.Text(rewards.GetChild(0), "Name"));
        Assert.Equal("lobby_icon_ruby", rewards.GetChild(1).Find("Sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("상자 1", Lobby.Text(rewards.GetChild(2), "Name"));
        sites.GetChild(3).GetComponent<LobbyScene_OccupationContent>().OnClick();
        Assert.False(map.gameObject.activeSelf);
        Assert.Equal("점령지 4", Lobby.Text(Lobby.Controller.m_pOccupationInfoPanel.transform, "Name"));
        Assert.Equal("골드 X 400", Lobby.Text(Lobby.Controller.m_pOccupationInfoPanel.transform, "Rewards/Reward0/Name"));

        // With no occupation data, the cleared share divides 0 by 0, leaving the slider at NaN and
        // the label at 0%.
        InvasionManager.GetInst().m_lOccupationDataList.Clear();
        OpenMap();
        Assert.True(float.IsNaN(map.transform.Find("ProgressRate/Progress/Slider").GetComponent<UISlider>().value));   // 0 / 0
        Assert.Equal("0%", Lobby.Text(map.transform, "ProgressRate/Progress/Label"));
    }

    [Fact]
    public void OccupationCitizensShowTheirCardsSortAndOpenTheirInfo()
    {
        // Character 0 gets a long name so that the card shows it cut to fit 70 pixels.
        Lobby.Start(save => save["characters"][0]["name"] = "Alexandria");
        Lobby.Controller.OpenOccupationCitizenListPanel(LobbyScene_OccuaptionCitizenPanel.PanelState.OccuaptionSelect);
        LobbyScene_OccuaptionCitizenPanel panel = Lobby.Controller.m_pOccupationCitizenListPanel.GetComponent<LobbyScene_OccuaptionCitizenPanel>();
        Transform grid = panel.m_pCitizenGrid.transform;
        string[] names = new string[5];
        for (int i = 0; i < 5; i++) names[i] = Lobby.Text(grid.GetChild(i), "Name");
        Assert.Equal(new[] { "Cleo", "Ben", "Alexand...", "Eli", "Dov" }, names);   // AP, highest first; 70 pixels kept
        Assert.Equal("AP 150", Lobby.Text(grid.GetChild(0), "Ap"));
        Assert.Equal("thumbnail_armor_w", grid.GetChild(0).Find("CitizenImg/Suit").GetComponent<UISprite>().spriteName);   // Cleo's suit
        Assert.Equal("thumbnail_face_2_angry", grid.GetChild(1).Find("CitizenImg/Face").GetComponent<UISprite>().spriteName);
        // Dov, who explores, gets the auto card and no AP label; Ben's RP bar reads 40 of 90.
        Assert.Equal("invasion_chabox_auto", grid.GetChild(4).GetComponent<UISprite>().spriteName);
        Assert.False(grid.GetChild(4).Find("Ap").gameObject.activeSelf);
        Assert.Equal(40f / 90f, grid.GetChild(1).Find("Rp/Slider").GetComponent<UISlider>().value, 3);

        // Flipping the sort direction puts Dov first, and switching to level sorting keeps him
        // there.
        panel.UpdateSortRankBtn();
        Assert.Equal("Dov", Lobby.Text(grid.GetChild(0), "Name"));
        panel.SetSortType(LobbyScene_OccuaptionCitizenPanel.SortType.Level);
        Assert.Equal("Dov", Lobby.Text(grid.GetChild(0), "Name"));

        // After the re-sort, row 4 is Cleo, whose info opens in the invasion-select state; closing
        // the list returns to the map.
        grid.GetChild(4).GetComponent<LobbyScene_OccuaptionCitizenContent>().OnClick();
        Assert.Equal("Cleo", Lobby.Text(Lobby.Controller.m_pCitizenInfoPanel.transform, "Name"));
        Assert.Equal(LobbyScene_CitizenInfoPanel.PanelState.InvasionSelect, Lobby.Controller.m_pCitizenInfoPanel.GetComponent<LobbyScene_CitizenInfoPanel>().GetPanelState());
        Lobby.Controller.m_pCitizenInfoPanel.GetComponent<LobbyScene_CitizenInfoPanel>().ClosePanel();
        panel.ClosePanel();
        Assert.True(Lobby.Controller.m_pOccupationSelectPanel.activeSelf);
    }

    [Fact]
    public void CuringAllRpCostsTheMissingPointsOfCitizensNotExploring()
    {
        Lobby.Start();
        LobbyScene_OccupationPanel map = OpenMap();
        // The dialog prices the missing RP of citizens not exploring at 1100 gold. Paying takes
        // 1500 to 400 and fills character 1 to 90.
        map.AllRpCure();
        Assert.Equal("골드 1100로 모든 RP를 회복할까요?", Lobby.Text(Lobby.Controller.m_pFeedBackPanel.m_pOkCancelPanel.transform, "Label"));
        Lobby.Controller.m_pFeedBackPanel.m_pOkCancelPanel.OkBtn();
        Engine.Step();
        Assert.Equal(400, PlayerManager.GetInst().GetGold());
        Assert.Equal(90, PlayerManager.GetInst().m_lCharacterList[1].m_iRp);
        Assert.Equal(20, PlayerManager.GetInst().m_lCharacterList[3].m_iRp);      // Dov explores

        // Once everything is cured, the list panel's cure button reports there is no RP to cure
        // instead of asking for gold.
        Lobby.Controller.OpenOccupationCitizenListPanel(LobbyScene_OccuaptionCitizenPanel.PanelState.OccuaptionSelect);
        Lobby.Controller.m_pOccupationCitizenListPanel.GetComponent<LobbyScene_OccuaptionCitizenPanel>().AllRpCureBtn();
        Assert.Equal("회복할 RP가 없습니다", Lobby.OkText());
    }

    [Fact]
    public void FuelAndGuideButtonsOpenTheirPanelsAndComeBack()
    {
        Lobby.Start();
        LobbyScene_OccupationPanel map = OpenMap();
        // The fuel button opens the inventory on its fuel tab and the guide button opens guide 10;
        // closing either shows the map again.
        map.FuelCharge();
        Assert.Equal("연료", Lobby.Text(Lobby.Controller.m_pInventoryPanel.transform, "Tab"));
        Lobby.Controller.m_pInventoryPanel.GetComponent<LobbyScene_InventoryPanel>().ClosePanel();
        Assert.True(map.gameObject.activeSelf);
        map.DirectGuideBtn();
        Assert.Equal("가이드 10", Lobby.Text(Lobby.Controller.m_pGuidePanel.transform, "Title"));
        Lobby.Controller.m_pGuidePanel.GetComponent<LobbyScene_GuidePanel>().ClosePanel();
        Assert.True(map.gameObject.activeSelf);

        // A room info row builds its label from its type and value and uses the checkbox sprite.
        LobbyScene_RoomInfoContent row = Engine.FindOrMake("SceneController/RoomInfo").AddComponent<LobbyScene_RoomInfoContent>();
        row.Init(LobbyScene_RoomInfoContent.Type.Output, 30);
        Assert.Equal("생산량 : 30", Lobby.Text(row.transform, "Label"));
        row.Init(LobbyScene_RoomInfoContent.Type.Hp, 500);
        Assert.Equal("정문 체력 : 500", Lobby.Text(row.transform, "Label"));
        Assert.Equal("lobby_checkbox", row.GetComponent<UISprite>().spriteName);
    }
}
