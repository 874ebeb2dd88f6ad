/*
 * Shows the player's banish point progress toward a maximum and how many gacha draws the current
 * points can pay for, and lets the player spend points on a draw. OpenPanel shows the panel,
 * records the state, and refreshes the labels and slider. m_iBanishPoint keeps the last value
 * shown, so a later opening animates from it to the player's current points. ClosePanel uses the
 * recorded state to decide whether to reopen the citizen list panel, while OnlyClosePanel just
 * hides the panel and the black background.
 */
using UnityEngine;

public class LobbyScene_BanishPointPanel : MonoBehaviour 
{
	public UISlider m_pBanishPointSlider;
	public UILabel m_pBanishPointLabel;
	public UILabel m_pRemainCount;

	public enum PanelState
	{
		CitizenInfo = 0,
		ChangeCitizenInfo = 1
		, InsideCitizenList
		, waitCitizenList
		, Menu
	}
	private PanelState m_ePanelState;

	[HideInInspector]
	public int m_iBanishPoint;

	public PanelState GetPanelState()
	{
		return m_ePanelState;
	}

	public void OpenPanel( PanelState state )
	{
		gameObject.SetActive(true);
		
		m_ePanelState = state;

		SetBanishPointUI();
	}

	void SetBanishPointUI()
	{
		transform.Find("Label (1)").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText( "BANISH_POINT_EXPLAIN1", GlobalManager.GetInst().GetConstValue("GACHA_BANISH_POINT"), string.Empty, string.Empty );
		transform.Find("Label (5)").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText( "BANISH_POINT_EXPLAIN2", GlobalManager.GetInst().GetConstValue("MAX_BANISH_POINT"), string.Empty, string.Empty );

		// Integer division gives whole draws only: 250 points at a cost of 100 shows 2.
		m_pRemainCount.text = (PlayerManager.GetInst().GetBanishPoint() / int.Parse(GlobalManager.GetInst().GetConstValue("GACHA_BANISH_POINT"))).ToString();

		int banishPoint = PlayerManager.GetInst().GetBanishPoint();

		// m_iBanishPoint survives between openings, so when the stored points differ the bar and
		// label tween from the old value to the new one over one second; each tween step writes
		// both.
		if( banishPoint != m_iBanishPoint )
		{
			DG.Tweening.DOTween.To( ()=>m_iBanishPoint, x=>{ 
				m_iBanishPoint = x; 
				
				// Dividing by a float gives the slider a fraction, for example 30 of 100 sets 0.3;
				// integer division here would always give 0 below the maximum.
				m_pBanishPointSlider.value = m_iBanishPoint / float.Parse( GlobalManager.GetInst().GetConstValue("MAX_BANISH_POINT") );
				
				m_pBanishPointLabel.text = m_iBanishPoint.ToString() + " / " + GlobalManager.GetInst().GetConstValue("MAX_BANISH_POINT");
			}, banishPoint, 1 ).SetEase( DG.Tweening.Ease.OutQuad );
		}
		else
		{
			// With no change there is no tween, so the UI is set directly from the stored value.
			m_pBanishPointSlider.value = m_iBanishPoint / float.Parse( GlobalManager.GetInst().GetConstValue("MAX_BANISH_POINT") );
			
			m_pBanishPointLabel.text = m_iBanishPoint.ToString() + " / " + GlobalManager.GetInst().GetConstValue("MAX_BANISH_POINT");
		}
	}

	public void OnlyClosePanel()
	{
		LobbyScene_Controller lobbyController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
		lobbyController.m_pBlackBG.SetActive(false);

		gameObject.SetActive(false);
	}
	
	public void ClosePanel()
	{
		LobbyScene_Controller lobbyController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
		lobbyController.m_pBlackBG.SetActive(false);

		gameObject.SetActive(false);

		// Returning to the citizen list keeps the list panel's own state and passes false as the
		// second argument.
		if( m_ePanelState == PanelState.InsideCitizenList )
		{
			lobbyController.OpenCitizenListPanel( lobbyController.m_pCitizenListPanel.GetComponent<LobbyScene_CitizenListPanel>().GetPanelState(), false );
		}
		else if( m_ePanelState == PanelState.waitCitizenList )
		{
			// From the waiting list, the citizen list is reopened only if at least one waiting
			// character has citizen grade; otherwise the panel just closes.
			int iGradeCount = 0;
			for( int i = 0; i < PlayerManager.GetInst().m_lWaitCharacterList.Count; i++)
			{
				if( PlayerManager.GetInst().m_lWaitCharacterList[i].m_pData.m_iGrade == CharacterData.eGrade.CITIZEN )
					iGradeCount++;
			}

			if( iGradeCount != 0 )
			{
				lobbyController.OpenCitizenListPanel( lobbyController.m_pCitizenListPanel.GetComponent<LobbyScene_CitizenListPanel>().GetPanelState(), false );
			}
		}
	}

	public void RewardBtn()
	{
		LobbyScene_Controller lobbyController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		// The same threshold as the remaining-draw count applies, and exactly the cost is enough
		// to draw.
		if( PlayerManager.GetInst().GetBanishPoint() >= int.Parse( GlobalManager.GetInst().GetConstValue("GACHA_BANISH_POINT") ) )
		{
			lobbyController.m_pLobbyWebRequest.BanishPointGacha();
		}
		else
		{
			lobbyController.OpenOkPanel( LanguageManager.GetInst().GetText( "BANISH_POINT_LACK", string.Empty, string.Empty, string.Empty ), UI_Ok.State.Normal );
		}
	}
}
