/*
 * Fills an occupation panel with the player's group name, the summed attack and defence of
 * citizen-grade characters, fuel, a grid with one content item per occupation entry, and a
 * clear-progress bar. The other methods act as buttons. Most close this panel through the scene
 * controller and open another panel; the RP cure instead totals a gold cost and asks for
 * confirmation. OpenPanel rebuilds the grid from scratch on each call, so it can be called again
 * on a panel that is already filled.
 */
using UnityEngine;
using ChemiJson;

public class LobbyScene_OccupationPanel : MonoBehaviour {

	/// <summary>
	/// Parent of the instantiated entries, and holder of the UIScrollView that each entry's
	/// UIDragScrollView is pointed at.
	/// </summary>
	public GameObject m_pOccupationScrollView;
	/// <summary>
	/// Prefab cloned once per occupation entry; it must carry LobbyScene_OccupationContent and
	/// UIDragScrollView components.
	/// </summary>
	public GameObject m_pOccupationContent;
	public GameObject m_pInvasionRewardBack;

	public void OpenPanel()
	{
		this.gameObject.SetActive(true);
		transform.Find("MyGroupName").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_MY_GROUP_NAME", PlayerManager.GetInst().GetNickName());

		int myAP = 0;
		int myDP = 0;
		int myDPMax = 0;
		// Only CITIZEN-grade characters add to the AP and DP totals shown on the panel.
		for(int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
		{
			if(PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN)
			{
				myAP += CharacterManager.GetInst().GetCharacterAp(PlayerManager.GetInst().m_lCharacterList[i]);
				myDP += CharacterManager.GetInst().GetCharacterNowDp(PlayerManager.GetInst().m_lCharacterList[i]);
				myDPMax += CharacterManager.GetInst().GetCharacterMaxDp(PlayerManager.GetInst().m_lCharacterList[i]);
			}
		}

		transform.Find("Ap").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_AP", myAP.ToString());
		transform.Find("Dp").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_DP", myDP +" / "+ myDPMax);
		transform.Find("Fuel").GetComponent<UILabel>().text = " : " + PlayerManager.GetInst().GetFuel(); 

		// 이미 있다면 지워준다
		if(m_pOccupationScrollView.transform.childCount > 0)
		{
			// The child count is read once before the loop and child 0 is destroyed on each pass;
			// DestroyImmediate removes it at once, so the next child moves up to index 0.
			for(int i = 0, length = m_pOccupationScrollView.transform.childCount; i < length; i++)
			{
				Transform child = m_pOccupationScrollView.transform.GetChild(0);
				DestroyImmediate(child.gameObject);
			}
		}

		// Entries go in rows that alternate between 4 and 5 wide, spaced 116.5 apart horizontally
		// and 101.5 apart vertically, starting at y 280 and moving down. Row 0 (4 wide) gets x of
		// -171, -54.5, 62 and 178.5. Row 1 (5 wide) starts at x -230 with y 178.5, which staggers
		// it against row 0.
		float occupationBoxStartPosY = 280f;
		float posXStartA = -171f;
		float posXStartB = -230f;
		float siteX = 116.5f;
		float siteY = 101.5f;
		int idIndex = 0;
		int siteSizeCount = 0;
		int siteSizeIndex = 4;
		int clearCount = 0;

		// Each outer pass fills one row; siteSizeCount is the row number and siteSizeIndex is that
		// row's width.
		while(idIndex < InvasionManager.GetInst().m_lOccupationDataList.Count)
		{
			for(int i = 0; i <siteSizeIndex; i++)
			{
				GameObject temp = Instantiate(m_pOccupationContent, m_pOccupationScrollView.transform);
				temp.GetComponent<LobbyScene_OccupationContent>().InitContent(InvasionManager.GetInst().m_lOccupationDataList[idIndex].m_iId);
				temp.GetComponent<UIDragScrollView>().scrollView = m_pOccupationScrollView.GetComponent<UIScrollView>();

				if(siteSizeIndex == 4)
				{
					temp.transform.localPosition = new Vector3(posXStartA + siteX * i, occupationBoxStartPosY - siteY * siteSizeCount, 0);
				}
				else if(siteSizeIndex == 5)
				{
					temp.transform.localPosition = new Vector3(posXStartB + siteX * i, occupationBoxStartPosY - siteY * siteSizeCount, 0);
				}

				if(InvasionManager.GetInst().m_lOccupationDataList[idIndex].m_isClear)
				{
					clearCount++;
				}

				idIndex++;

				// Stops partway through a row when the entries run out; the while condition then
				// ends the outer loop as well.
				if(idIndex == InvasionManager.GetInst().m_lOccupationDataList.Count)
				{
					break;
				}
			}

			if(siteSizeIndex == 4)
			{
				siteSizeIndex = 5;
			}
			else if(siteSizeIndex == 5)
			{
				siteSizeIndex =4;
			}
			
			siteSizeCount++;
		}

		// Resets the scroll view's position and drag amount so a reopened panel starts at drag
		// amount 0,0 rather than where it was last scrolled.
		m_pOccupationScrollView.transform.localPosition = new Vector3(0,-235,0);
		m_pOccupationScrollView.GetComponent<UIScrollView>().SetDragAmount(0, 0, true);

		// The share of cleared entries, e.g. 3 of 9 gives 0.333, which shows as 33% because the
		// cast truncates.
		float progressValue = (float)clearCount / (float)InvasionManager.GetInst().m_lOccupationDataList.Count;
		transform.Find("ProgressRate/Progress/Slider").GetComponent<UISlider>().value = progressValue;
		transform.Find("ProgressRate/Progress/Label").GetComponent<UILabel>().text = ((int)(progressValue * 100)) + "%";
	}

	public void FuelCharge()
	{
		// Closes this panel before opening the fuel item list, and passes OccupationList as that
		// list's panel state.
		ClosePanel();
		LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
		pLobbyScene.OpenItemListPanel(true, LobbyScene_InventoryPanel.Type.Fuel, LobbyScene_InventoryPanel.PanelState.OccupationList);
	}

	public void AllRpCure()
	{
		// The gold cost to refill RP for citizens who are not auto-exploring: missing RP times the
		// per-point cost at the character's citizen level. For example, max 10 and current 7 at a
		// cost of 5 gives 15.
		int accRpCureGold = 0;
		for(int i = 0; i < PlayerManager.GetInst().m_lCharacterList.Count; i++)
		{
			if(PlayerManager.GetInst().m_lCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN && !MapManager.GetInst().IsAutoExploreCharacter(PlayerManager.GetInst().m_lCharacterList[i].m_iId))
			{
				int maxRp = CharacterManager.GetInst().GetMaxRp(PlayerManager.GetInst().m_lCharacterList[i]);
				int nowRp = PlayerManager.GetInst().m_lCharacterList[i].m_iRp;

				// 만약 rp가 full이 아니라면
				if(nowRp < maxRp)
				{
					int citizenLv = CharacterManager.GetInst().GetCitizenLevelByExp(PlayerManager.GetInst().m_lCharacterList[i].GetExp());
					var rpCureGoldData = CharacterManager.GetInst().GetCitizenLevelData(citizenLv);
					accRpCureGold += (maxRp - nowRp) * rpCureGoldData.m_iRpCureGold;
				}
			}
		}

		LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		// A total of zero means no eligible character is missing RP, so only a notice is shown.
		// Otherwise the amount goes into the message and also into plusData as a "gold" value for
		// the AllRpCureOccupationPanel confirm state.
		if(accRpCureGold != 0)
		{
			JsonObjectCollection plusData = new JsonObjectCollection();
			plusData.Add(new JsonNumericValue("gold", accRpCureGold));
			pLobbyScene.OpenOkCancelPanel(LanguageManager.GetInst().GetText("RP_CURE_ALL", accRpCureGold.ToString()), UI_OkCancel.State.AllRpCureOccupationPanel, true, plusData);
		}
		else
		{
			pLobbyScene.OpenOkPanel(LanguageManager.GetInst().GetText("RP_CURE_NOT_EXIST"), UI_Ok.State.Normal);
		}
	}

	public void OpenOccupationCitizenList()
	{
		ClosePanel();
		LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
		pLobbyScene.OpenOccupationCitizenListPanel(LobbyScene_OccuaptionCitizenPanel.PanelState.OccuaptionSelect);
	}

	/// <summary>
	/// Hides the scene controller's shared black backdrop together with the panel; the other
	/// navigation methods call this before opening their own panel.
	/// </summary>
	public void ClosePanel()
	{
		LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
		pLobbyScene.m_pBlackBG.SetActive(false);
		this.gameObject.SetActive(false);
	}

	public void DirectGuideBtn()
	{
		// Hides the panel the same way ClosePanel does, then opens the guide with this panel's
		// OccupationList state.
		LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
		pLobbyScene.m_pBlackBG.SetActive(false);
		this.gameObject.SetActive(false);
		pLobbyScene.OpenGuidePanel(GuideManager.GetInst().GetGuideData(10), LobbyScene_GuidePanel.PanelState.OccupationList);
	}
}
