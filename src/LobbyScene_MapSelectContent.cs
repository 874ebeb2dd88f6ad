/*
 * Shows one map's icon on the lobby map-select screen. InitContent picks the icon sprite from the
 * map's lock, boss and clear flags. It makes the icon pulse when this map is the next one to
 * unlock and its gold and conditions are met. It also rebuilds the row of challenge stars. OnClick
 * works from the serialized m_iMapId rather than the stored map data, so the two should name the
 * same map.
 */
using UnityEngine;
using DG.Tweening;

public class LobbyScene_MapSelectContent : MonoBehaviour
{
	public int m_iMapId;
	public UIGrid m_pChallengeStarGrid;

	private MapManager.MapData m_pMapData = null;
	private Sequence m_pSeq = null;

	public void InitContent(MapManager.MapData data)
	{
		m_pMapData = data;
		// A pulse left running from an earlier call is stopped and the scale set back to 1 before
		// the icon state is chosen again, so a map that is no longer next stops pulsing at its
		// resting size.
		if (m_pSeq != null)
		{
			if (m_pSeq.IsPlaying())
			{
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				m_pSeq.Kill(false);
			}
		}

		if (data.m_isLock == true)
		{
			if (data.m_iBossRate != 0)
			{
				GetComponent<UISprite>().spriteName = "lobby_map_boss_lockstage_icon";
			}
			else
			{
				GetComponent<UISprite>().spriteName = "lobby_map_lockstage_icon";
			}

			// The icon pulses only when this map follows the last opened map, the player holds at
			// least its unlock gold, and its unlock conditions pass.
			if (MapManager.GetInst().GetLastOpenMapData().m_iNextId == m_pMapData.m_iId
				&& PlayerManager.GetInst().GetGold() >= m_pMapData.m_iUnlockGold
				&& MapManager.GetInst().IsUnlockConditionCheck(m_pMapData) == true)
			{
				m_pSeq = DOTween.Sequence();
				// The loop count of -1 makes it repeat forever: scale up to 1.15 over half a
				// second, then back down, until the next InitContent kills it.
				m_pSeq.Append(transform.DOScale(1.15f, 0.5f)).SetLoops(-1, LoopType.Yoyo);
			}
		}
		else
		{
			if (data.m_iBossRate != 0)
			{
				if (data.m_isClear == true)
				{
					GetComponent<UISprite>().spriteName = "lobby_map_boss_clearstage_icon";
				}
				else
				{
					GetComponent<UISprite>().spriteName = "lobby_map_boss_stage_icon";
				}
			}
			else
			{
				GetComponent<UISprite>().spriteName = "lobby_map_stage_icon";
			}
		}

		// The child count is read once and index 0 is taken on every pass, because
		// DestroyImmediate removes the child at once and shifts the rest down.
		for (int iChildCount = m_pChallengeStarGrid.transform.childCount, i = 0; i < iChildCount; i++)
		{
			Transform child = m_pChallengeStarGrid.transform.GetChild(0);
			DestroyImmediate(child.gameObject);
		}

		// Each icon stands for two star points. For example, 4 challenge records give ceil(5 / 2)
		// = 3 icons, and m_iNowStar 3 gives 1.5, which is drawn as one full star, one half star
		// and one hidden star.
		float fRemainChallengeStarCnt = Mathf.CeilToInt((m_pMapData.m_aChallengeRecordData.Length + 1) / 2f);
		float fNowChallengeStarCnt = m_pMapData.m_iNowStar / 2f;

		GameObject pStarContentPrefab = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pMapSelectPanel.GetComponent<LobbyScene_MapSelectPanel>().m_pChallengeStarContent;
		for (int i = 0; i < fRemainChallengeStarCnt; i++)
		{
			GameObject pStarContent = NGUITools.AddChild(m_pChallengeStarGrid.gameObject, pStarContentPrefab);
			pStarContent.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
			pStarContent.transform.Find("Sprite").gameObject.SetActive(true);

			if (fNowChallengeStarCnt >= 1.0f)
			{
				pStarContent.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "challenge_star_full";
			}
			else if (fNowChallengeStarCnt > 0.0f && fNowChallengeStarCnt < 1.0f)
			{
				pStarContent.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "challenge_star_half";
			}
			else
			{
				pStarContent.transform.Find("Sprite").gameObject.SetActive(false);
			}

			fNowChallengeStarCnt -= 1;
		}

		m_pChallengeStarGrid.Reposition();
	}

	/// <summary>The icon's click: selects its map; an unlocked one closes map select and lists the
	/// citizens that can explore it.</summary>
	public void OnClick()
	{
		MapManager.GetInst().SetNowSelectMap(m_iMapId);
		if (MapManager.GetInst().GetNowSelectMap().m_isLock == false)
		{
			LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
			pLobbyScene.CloseMapSelectPanel();
			pLobbyScene.OpenCitizenListPanel(LobbyScene_CitizenListPanel.PanelState.ExploreStart, true);
		}
	}
}
