/*
 * Shows one map theme's card and handles its two buttons. InitContent loads the theme by
 * m_iMapThemaId and must run first, because both button handlers read the stored theme data. The
 * auto-explore button has three states: red when the theme is not cleared, green when it is
 * cleared with no explorer, and yellow when a character serial is stored for it. Pressing the
 * button opens the citizen list, sends that character's auto-explore update to the server, or
 * shows which map must be cleared first.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyScene_MapThemaContent : MonoBehaviour
{
	public int m_iMapThemaId;

	private MapManager.ThemaData m_pThemaData = null;

	public void InitContent()
	{
		m_pThemaData = MapManager.GetInst().GetMapThemaData(m_iMapThemaId);
		GetComponent<UISprite>().spriteName = "mapselect_t" + m_pThemaData.m_iId + "_bg";

		transform.Find("NameBack/Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("MAP_THEMA_NAME_" + m_pThemaData.m_iId);

		if (m_pThemaData.m_isClear == true)
		{
			// A nonzero character serial marks a theme that is already being auto-explored.
			if (m_pThemaData.m_iAECharacterSrl != 0)
			{
				transform.Find("AutoExploreBtn").GetComponent<UIButton>().normalSprite = "lobby_btn_autoyellow";
				transform.Find("AutoExploreBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("AUTO_EXPLORE_TRACE");
			}
			else
			{
				transform.Find("AutoExploreBtn").GetComponent<UIButton>().normalSprite = "lobby_btn_autogreen";
				transform.Find("AutoExploreBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("AUTO_EXPLORE_START");
			}
		}
		else
		{
			transform.Find("AutoExploreBtn").GetComponent<UIButton>().normalSprite = "lobby_btn_autored";
			transform.Find("AutoExploreBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("AUTO_EXPLORE_IMPOSSIBLE");
		}
	}

	public void AutoExploreBtn()
	{
		LobbyScene_Controller pLobbySceneController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		// The selected theme is set before any branch runs, so the opened panel or the request
		// reads this theme.
		MapManager.GetInst().SetNowSelectThema(m_pThemaData.m_iId);

		if (m_pThemaData.m_isClear == true)
		{
			//자동탐색중인 테마가 아니라면
			if (m_pThemaData.m_iAECharacterSrl == 0)
			{
				pLobbySceneController.CloseMapSelectPanel();
				pLobbySceneController.OpenAutoExploreCitizenListPanel(LobbyScene_AutoExploreCitizenListPanel.PanelState.AutoExploreMapSelect, true);
			}
			else
			{
				// The request takes a list, but here it carries only this theme's entry.
				List<MapManager.AutoExploreInfo> pListAEInfo = new List<MapManager.AutoExploreInfo>();
				MapManager.AutoExploreInfo pAEInfo = new MapManager.AutoExploreInfo();
				pAEInfo.m_iCharacterSrl = m_pThemaData.m_iAECharacterSrl;
				pAEInfo.m_iThemaId = m_pThemaData.m_iId;
				pListAEInfo.Add(pAEInfo);

				// 확인창이 없으므로 바로 서버에 반영시킨다
				pLobbySceneController.m_pLobbyWebRequest.AutoExploreUpdate(pListAEInfo, 1);
			}
		}
		else
		{
			// The message names the first map of this theme with a nonzero boss rate; if no map
			// matches, the text key becomes MAP_0.
			int iClearMapId = 0;
			for (int i = 0; i < MapManager.GetInst().m_lMapDataList.Count; i++)
			{
				if (MapManager.GetInst().m_lMapDataList[i].m_iThemaId == m_pThemaData.m_iId && MapManager.GetInst().m_lMapDataList[i].m_iBossRate != 0)
				{
					iClearMapId = MapManager.GetInst().m_lMapDataList[i].m_iId;
					break;
				}
			}

			pLobbySceneController.OpenOkPanel(LanguageManager.GetInst().GetText("AUTO_EXPLORE_CONDITION_NOT", LanguageManager.GetInst().GetText("MAP_" + iClearMapId), LanguageManager.GetInst().GetText("MAP_THEMA_NAME_" + m_pThemaData.m_iId), ""), UI_Ok.State.Normal);
		}
	}

	public void ChallengeRewardBtn()
	{
		LobbyScene_Controller pLobbySceneController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		pLobbySceneController.m_pMapSelectPanel.GetComponent<LobbyScene_MapSelectPanel>().OpenChallengeRewardPanel(m_pThemaData.m_iId);
	}
}
