/*
 * Fills one challenge reward row and sends its claim request. Init shows the star requirement, the
 * claim button state, the reward icon and name, and the count. The button starts green with "get",
 * turns grey and loses its collider if the stars are too few, and otherwise turns blue with
 * "already got" when claimed. GetReward uses the theme id and reward data stored by Init, so Init
 * must run first.
 */
using UnityEngine;

public class LobbyScene_ChallengeRewardContent : MonoBehaviour
{
	private int m_iThemaId;
	private MapManager.ChallengeRewardData m_pChallengeRewardData;

	public void Init( int nowStarCnt, int themaId, MapManager.ChallengeRewardData rewardData )
	{
		m_iThemaId = themaId;
		m_pChallengeRewardData = rewardData;

		transform.Find("Star").GetComponent<UISprite>().spriteName = "challenge_reward_star" + m_pChallengeRewardData.m_iStar;

		// The green, white-text default is reset on every call, so the branches below only need to
		// override it.
		transform.Find("GetBtn").GetComponent<UIButton>().normalSprite = "challenge_btn_green";
		transform.Find("GetBtn/Label").GetComponent<UILabel>().color = new Color(1f,1f,1f);
		transform.Find("GetBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GET");

		// With 2 stars and a requirement of 3 the button is disabled. With 3 stars or more it is
		// clickable.
		if( nowStarCnt < m_pChallengeRewardData.m_iStar )
		{
			transform.Find("GetBtn/Label").GetComponent<UILabel>().color = new Color(0.2f,0.2f,0.2f);
			transform.Find("GetBtn").GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			transform.Find("GetBtn").GetComponent<BoxCollider>().enabled = true;

			if( m_pChallengeRewardData.m_isGet )
			{
				transform.Find("GetBtn").GetComponent<UIButton>().normalSprite = "challenge_btn_blue";
				transform.Find("GetBtn/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_ALLREADY_GET");
			}
		}

		// Reward types other than gold, ruby, gacha and item leave the icon and name unchanged from
		// the prefab.
		if( m_pChallengeRewardData.m_iRewardType == (int)RewardManager.Type.Gold )
		{
			transform.Find("Img").GetComponent<UISprite>().spriteName = "lobby_icon_gold";
			transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("NORMAL_GOODS");
		}
		else if( m_pChallengeRewardData.m_iRewardType == (int)RewardManager.Type.Ruby )
		{
			transform.Find("Img").GetComponent<UISprite>().spriteName = "lobby_icon_ruby";
			transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("SPECIAL_GOODS");
		}
		else if( m_pChallengeRewardData.m_iRewardType == (int)RewardManager.Type.Gacha )
		{
			transform.Find("Img").GetComponent<UISprite>().spriteName = "lobby_icon_packagebox";
			transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + m_pChallengeRewardData.m_iRewardRefId );
		}
		else if( m_pChallengeRewardData.m_iRewardType == (int)RewardManager.Type.Item )
		{
			// The reward ref id is used as the item id, and the label is built from the id of the
			// returned item.
			ItemManager.ItemData item = ItemManager.GetInst().GetItemData( m_pChallengeRewardData.m_iRewardRefId );
			
			string name = LanguageManager.GetInst().GetText( "ITEM_" + item.m_iId );
			// The bot gets the "BOT" text appended to its name.
			if( item.m_iType == ItemManager.Type.Equipment )
			{
				name += " " + LanguageManager.GetInst().GetText( "BOT" );
			}
			
			transform.Find("Img").GetComponent<UISprite>().spriteName = "lobby_icon_packagebox";
			transform.Find("Label").GetComponent<UILabel>().text = name;
		}

		// Runs after any branch has set the sprite, so the size matches whichever sprite is now
		// shown.
		transform.Find("Img").GetComponent<UISprite>().MakePixelPerfect();

		// The count comes from m_iRewardRef; a value of 500 reads "x 500".
		transform.Find("Count").GetComponent<UILabel>().text = "x " + m_pChallengeRewardData.m_iRewardRef;
	}

	public void GetReward()
	{
		// The flag is only read here, so a repeat click before Init runs again still sends the
		// request.
		if( m_pChallengeRewardData.m_isGet == false )
		{
			LobbyScene_Controller pController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
			pController.m_pLobbyWebRequest.ChallengeRewardGet( m_iThemaId, m_pChallengeRewardData.m_iId );
		}
	}

}
