/*
 * Stores this button's sort type on the panel, then runs the panel's sort handler.
 */
using UnityEngine;

public class LobbyScene_ChallengeCitizenListSortContent : MonoBehaviour
{
	[SerializeField] private LobbyScene_AutoExploreCitizenListPanel panel		= null;
	public LobbyScene_AutoExploreCitizenListPanel.SortType m_eSortType;

	public void OnClick( )
	{
		panel.SetSortType( m_eSortType );
		panel.SortTypeBtn( );
	}
}
