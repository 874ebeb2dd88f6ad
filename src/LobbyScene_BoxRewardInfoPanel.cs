/*
 * Shows a reward box prompt whose sprite, text and close button depend on why it was opened: a
 * boss clear, an occupation clear or a lobby random box. OpenPanel must run first, because it
 * caches the lobby controller that the other methods use. The OK button sends the two clear states
 * on to the reward result panel and plays a video ad for the random box. ClosePanel hides the
 * panel and calls LobbySceneStepCheck in all three states, destroying the lobby random box object
 * first in that case.
 */
using UnityEngine;

public class LobbyScene_BoxRewardInfoPanel : MonoBehaviour 
{
	public enum PanelState
	{
		BossClear = 0
		, OccupationClear
		, LobbyRandomBox
	}
	private PanelState m_ePanelState;
	private LobbyScene_Controller m_pLobbyScene;
	
	public void OpenPanel( PanelState state )
	{
		gameObject.SetActive(true);

		m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		m_ePanelState = state;


		// The close button is hidden first, so only the random box state turns it back on.
		transform.Find("CloseBtn").gameObject.SetActive(false);

		if( m_ePanelState == PanelState.BossClear )
		{
			transform.Find("Box").GetComponent<UISprite>().spriteName = "lobby_basicbox";
			transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("BOSS_CLEAR_REWARD");
		}
		else if( m_ePanelState == PanelState.OccupationClear )
		{
			transform.Find("Box").GetComponent<UISprite>().spriteName = "lobby_basicbox";
			transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("INVASION_REWARD");
		}
		else if( m_ePanelState == PanelState.LobbyRandomBox )
		{
			// 닫기버튼 활성화
			transform.Find("CloseBtn").gameObject.SetActive(true);

			transform.Find("Box").GetComponent<UISprite>().spriteName = "lobby_adbox";
			transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("LOBBY_RANDOM_REWARD_BOX");
		}
	}

	public void OkBtn()
	{
		if( m_ePanelState == PanelState.BossClear )
		{
			// CloseOnlyPanel is used instead of ClosePanel, so LobbySceneStepCheck is not called
			// before the reward result panel opens.
			CloseOnlyPanel();

			m_pLobbyScene.OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState.BossReward, LobbyScene_RewardResultPanel.BoxType.Default );
		}
		else if( m_ePanelState == PanelState.OccupationClear )
		{
			CloseOnlyPanel();

			m_pLobbyScene.OpenRewardResultPanel(LobbyScene_RewardResultPanel.PanelState.InvasionReward, LobbyScene_RewardResultPanel.BoxType.Default );
		}
		else if( m_ePanelState == PanelState.LobbyRandomBox )
		{
			// The panel stays open here; the ad is played with a null second argument.
			AdManager.Instance.PlayAd( AdManager.State.VideoRandom, null );
		}
	}


	public void ClosePanel()
	{
		m_pLobbyScene.m_pBlackBG.SetActive(false);

		gameObject.SetActive(false);

		if( m_ePanelState == PanelState.BossClear )
		{
			m_pLobbyScene.LobbySceneStepCheck();
		}
		else if( m_ePanelState == PanelState.OccupationClear )
		{
			m_pLobbyScene.LobbySceneStepCheck();
		}
		else if( m_ePanelState == PanelState.LobbyRandomBox )
		{
			// The random box object is destroyed only if it still exists, so closing again does
			// not act on it twice.
			if( m_pLobbyScene.m_pLobbyRandomAdBoxObj != null )
			{
				DestroyImmediate( m_pLobbyScene.m_pLobbyRandomAdBoxObj );
			}
			m_pLobbyScene.LobbySceneStepCheck();
		}
	}

	/// <summary>
	/// Hides the panel and background without calling LobbySceneStepCheck.
	/// </summary>
	public void CloseOnlyPanel()
	{
		m_pLobbyScene.m_pBlackBG.SetActive(false);
		
		gameObject.SetActive(false);
	}

	public PanelState GetPanelState()
	{
		return m_ePanelState;
	}
}
