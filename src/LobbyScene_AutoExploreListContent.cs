/*
 * Builds one row of the auto-explore theme list and reacts to its button. Init stores the theme
 * data, sets the name and thumbnail from the theme id, and hides all three state markers. It then
 * shows one marker and sets the button sprite and label from the clear flag, the assigned
 * character serial and that character's state. AutoExploreBtn branches on the same stored fields,
 * so Init must run before any click.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyScene_AutoExploreListContent : MonoBehaviour
{
	/// <summary>
	/// Set only in Init; AutoExploreBtn reads it without a null check.
	/// </summary>
	private MapManager.ThemaData m_pThemaData;

	public void Init( MapManager.ThemaData data )
	{
		m_pThemaData = data;
		
		transform.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("MAP_THEMA_NAME_" + m_pThemaData.m_iId);
		transform.Find("BackGround").GetComponent<UISprite>().spriteName = "auto_thumbnail_" + m_pThemaData.m_iId;

		// Hiding every marker first means each branch turns on only what it needs, so a row
		// initialised again with other data keeps no marker from the previous call.
		transform.Find("State/Lock").gameObject.SetActive(false);
		transform.Find("State/Explore").gameObject.SetActive(false);
		transform.Find("State/Die").gameObject.SetActive(false);

		if( m_pThemaData.m_isClear )
		{
			// A nonzero serial means a character is assigned to this theme; zero shows the explore
			// marker with its lock and the start label.
			if( m_pThemaData.m_iAECharacterSrl != 0 )
			{
				transform.Find("InfoBtn").GetComponent<UIButton>().normalSprite = "auto_content_yellow_btn";

				// States 1 and 2 show the explore marker with different icons and texts, while
				// states 3 and 4 show the Die marker. Any other state leaves every marker hidden
				// and the button label as the prefab had it.
				if( m_pThemaData.m_iAECharacterState == 1 || m_pThemaData.m_iAECharacterState == 2 )
				{
					transform.Find("State/Explore").gameObject.SetActive(true);
					transform.Find("State/Explore/Lock").gameObject.SetActive(false);

					if( m_pThemaData.m_iAECharacterState == 1 )
					{
						transform.Find("State/Explore").GetComponent<UISprite>().spriteName = "auto_content_icon_ing";
						transform.Find("State/Explore/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("AUTO_EXPLORE_ING");
					}
					else if( m_pThemaData.m_iAECharacterState == 2 )
					{
						transform.Find("State/Explore").GetComponent<UISprite>().spriteName = "auto_content_icon_return";
						transform.Find("State/Explore/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText( "AUTO_EXPLORE_RETURN" );
					}

					transform.Find("InfoBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText( "AUTO_EXPLORE_TRACE" );
				}
				else if( m_pThemaData.m_iAECharacterState == 3 || m_pThemaData.m_iAECharacterState == 4 )
				{
					transform.Find("State/Die").gameObject.SetActive(true);
					
					transform.Find("InfoBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText( "AUTO_EXPLORE_TRACE" );
				}
			}
			else
			{
				transform.Find("State/Explore").gameObject.SetActive(true);
				transform.Find("State/Explore/Lock").gameObject.SetActive(true);

				transform.Find("State/Explore").GetComponent<UISprite>().spriteName = "auto_content_icon_nothing";
				transform.Find("State/Explore/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText( "AUTO_EXPLORE_NOT_ENTRY" );

				transform.Find("InfoBtn").GetComponent<UIButton>().normalSprite = "auto_content_btn";
				transform.Find("InfoBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("AUTO_EXPLORE_START");
			}
		}
		else
		{
			transform.Find("State/Lock").gameObject.SetActive(true);

			transform.Find("InfoBtn").GetComponent<UIButton>().normalSprite = "auto_content_red_btn";
			transform.Find("InfoBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText( "AUTO_EXPLORE_IMPOSSIBLE" );
		}
	}

	public void AutoExploreBtn()
	{
		// The controller is found by object name on each click.
		LobbyScene_Controller pController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		// The selected theme is set before branching, so it holds on all three paths.
		MapManager.GetInst().SetNowSelectThema( m_pThemaData.m_iId );

		if( m_pThemaData.m_isClear )
		{
			if( m_pThemaData.m_iAECharacterSrl != 0 )
			{
				List<MapManager.AutoExploreInfo> infoList = new List<MapManager.AutoExploreInfo>();

				MapManager.AutoExploreInfo info = new MapManager.AutoExploreInfo();
				info.m_iCharacterSrl = m_pThemaData.m_iAECharacterSrl;
				info.m_iThemaId = m_pThemaData.m_iId;
				infoList.Add( info );

				// Sends a one-entry list holding this theme and its character, with 2 passed
				// through as given.
				pController.m_pLobbyWebRequest.AutoExploreUpdate( infoList, 2 );
			}
			else
			{
				pController.CloseAutoExploreListPanel();
				pController.OpenAutoExploreCitizenListPanel( LobbyScene_AutoExploreCitizenListPanel.PanelState.AutoExploreAlram, true );
			}
		}
		else
		{
			// Picks the first map of this theme with a nonzero boss rate. If none matches, mapId
			// stays 0 and the lookup key becomes "MAP_0".
			int mapId = 0;
			for( int i = 0; i < MapManager.GetInst().m_lMapDataList.Count; i++ )
			{
				if( MapManager.GetInst().m_lMapDataList[i].m_iThemaId == m_pThemaData.m_iId && MapManager.GetInst().m_lMapDataList[i].m_iBossRate != 0 )
				{
					mapId = MapManager.GetInst().m_lMapDataList[i].m_iId;
					break;
				}
			}

			string mapName = LanguageManager.GetInst().GetText("MAP_" + mapId);
			string themaName = LanguageManager.GetInst().GetText("MAP_THEMA_NAME_" + m_pThemaData.m_iId );
			// The condition text is formatted with the map name and then the theme name.
			pController.OpenOkPanel( LanguageManager.GetInst().GetText("AUTO_EXPLORE_CONDITION_NOT", mapName, themaName), UI_Ok.State.Normal );
		}
	}
}
