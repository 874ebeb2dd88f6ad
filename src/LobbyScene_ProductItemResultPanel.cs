/*
 * Shows the result of producing one item: a new-item marker, a success message, a grade frame, an
 * icon chosen by item type, and two side-by-side labels listing the item's nonzero stats.
 * OpenPanel stores the item id and the scene controller, and ClosePanel later uses both, so
 * ClosePanel must run only after OpenPanel. Closing records the item as collected and hides the
 * panel along with the shared backdrop.
 */
using UnityEngine;

public class LobbyScene_ProductItemResultPanel : MonoBehaviour {

	/// <summary>
	/// Looked up in OpenPanel, then used for the atlases here and for the backdrop in ClosePanel.
	/// </summary>
	private LobbyScene_Controller m_pLobbyScene;
	/// <summary>
	/// The item id from the last OpenPanel call, read back by ClosePanel.
	/// </summary>
	int itemIdSave;

	public void OpenPanel(int itemId)
	{
		
		itemIdSave = itemId;

		m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

		this.gameObject.SetActive(true);

		ItemManager.ItemData data = ItemManager.GetInst().GetItemData(itemId);

		// The marker shows only while the item's collected flag is false; ClosePanel sets that
		// flag.
		transform.Find("NewAlram").gameObject.SetActive(!data.m_isCollect);

		transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("ITEM_PRODUCT_SUCCESS", LanguageManager.GetInst().GetText("ITEM_" + data.m_iId));

		// Resets to the plain frame first, so a reused panel does not keep the frame from an
		// earlier item. Grades other than Rare and Uniq keep this frame.
		transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox";
		if(data.m_iGrade == ItemManager.Grade.Rare)
		{
			transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_rare";
		}
		else if(data.m_iGrade == ItemManager.Grade.Uniq)
		{
			transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_uniq";
		}

		// Snacks use the item atlas and every other type the inventory atlas. Each type has its
		// own sprite prefix, so the name must match the chosen atlas.
		if(data.m_iType == ItemManager.Type.Snack)
		{
			transform.Find("ItemImg/Img").GetComponent<UISprite>().atlas = m_pLobbyScene.m_pItemAtlas;
			transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName = "item_" + data.m_strResName;
		}
		else
		{
			transform.Find("ItemImg/Img").GetComponent<UISprite>().atlas = m_pLobbyScene.m_pInvenAtlas;
			// Non-snack types other than Suit, Mask and Pet get the inventory atlas but keep
			// whatever sprite name the image already had.
			if(data.m_iType == ItemManager.Type.Suit)
			{
				transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName = "inven_" + data.m_strResName;
			}
			else if(data.m_iType == ItemManager.Type.Mask)
			{
				transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName = "inven_mask_" + data.m_strResName;
			}
			else if(data.m_iType == ItemManager.Type.Pet)
			{
				transform.Find("ItemImg/Img").GetComponent<UISprite>().spriteName = "inven_pet_" + data.m_strResName;
			}
		}

		// Names and values are built up in step, one line each per nonzero stat, so the two labels
		// line up row by row. For example, a suit with Con 3 and Str 2 gives "Con\nStr\n" and ":
		// 3\n: 2\n".
		string abilityName = string.Empty;
		string abilityValue = string.Empty;

		if(data.m_iType == ItemManager.Type.Suit)
		{
			ItemManager.ItemSuitData suitData = ItemManager.GetInst().GetSuitItemDataByItemId(data.m_iId);

			if(suitData.m_iCon != 0)
			{
				abilityName += "Con\n";abilityValue += ": " + suitData.m_iCon + "\n";
			}

			if(suitData.m_iDex != 0)
			{
				abilityName += "Dex\n";abilityValue += ": " + suitData.m_iDex + "\n";
			}

			if(suitData.m_iStr != 0)
			{
				abilityName += "Str\n";abilityValue += ": " + suitData.m_iStr + "\n";
			}

			if(suitData.m_iLuck != 0)
			{
				abilityName += "Luck\n";abilityValue += ": " + suitData.m_iLuck + "\n";
			}

			if(suitData.m_iPlusSpeed != 0)
			{
				abilityName += "Speed\n";abilityValue += ": " + suitData.m_iPlusSpeed + "\n";
			}

			if(suitData.m_iPlusRp != 0)
			{
				abilityName += "Rp\n";abilityValue += ": " + suitData.m_iPlusRp + "\n";
			}
		}
		else if(data.m_iType == ItemManager.Type.Mask)
		{
			ItemManager.ItemMaskData maskData = ItemManager.GetInst().GetMaskItemDataByItemId(data.m_iId);

			if(maskData.m_iCon != 0)
			{
				abilityName += "Con\n";abilityValue += ": " + maskData.m_iCon + "\n";
			}

			if(maskData.m_iDex != 0)
			{
				abilityName += "Dex\n";abilityValue += ": " + maskData.m_iDex + "\n";
			}

			if(maskData.m_iStr != 0)
			{
				abilityName += "Str\n";abilityValue += ": " + maskData.m_iStr + "\n";
			}

			if(maskData.m_iLuck != 0)
			{
				abilityName += "Luck\n";abilityValue += ": " + maskData.m_iLuck + "\n";
			}

			if(maskData.m_iPlusSpeed != 0)
			{
				abilityName += "Speed\n";abilityValue += ": " + maskData.m_iPlusSpeed + "\n";
			}

			if(maskData.m_iPlusRp != 0)
			{
				abilityName += "Rp\n";abilityValue += ": " + maskData.m_iPlusRp + "\n";
			}
		}		
		else if(data.m_iType == ItemManager.Type.Pet)
		{
			// Pet items read bot data and use localized stat names instead of the fixed English
			// names used for suits and masks.
			ItemManager.ItemBotData botData = ItemManager.GetInst().GetBotItemDataByItemId(data.m_iId);

			if(botData.m_iAttackDamage != 0)
			{
				abilityName += LanguageManager.GetInst().GetText("ATTACK_DAMAGE") + "\n";
				abilityValue += ": " + botData.m_iAttackDamage + "\n";
			}

			if(botData.m_fAttackDelay != 0)
			{
				abilityName += LanguageManager.GetInst().GetText("ATTACK_DELAY") + "\n";
				abilityValue += ": " + botData.m_fAttackDelay + "\n";
			}

			if(botData.m_fDetectRagne != 0)
			{
				abilityName += LanguageManager.GetInst().GetText("DETECT_RANGE") + "\n";
				abilityValue += ": " + botData.m_fDetectRagne + "\n";
			}
		}

		// For types other than Suit, Mask and Pet, both labels end up empty.
		transform.Find("AbilityName").GetComponent<UILabel>().text = abilityName;
		transform.Find("AbilityValue").GetComponent<UILabel>().text = abilityValue;
	}

	public void ClosePanel()
	{
		ItemManager.ItemData data = ItemManager.GetInst().GetItemData(itemIdSave);
		
		// Only the first close for an uncollected item writes the flag; after that, OpenPanel
		// hides the marker for this item.
		if(!data.m_isCollect)
		{
			ItemManager.GetInst().GetItemData(itemIdSave).m_isCollect = true;
		}
		
			
		// Turns off the scene controller's shared black backdrop together with this panel.
		m_pLobbyScene.m_pBlackBG.SetActive(false);
		this.gameObject.SetActive(false);
	}
}
