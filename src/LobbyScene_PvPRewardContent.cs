/*
 * Fills one PvP reward entry from three ints: a HEROSHIP reward type, a reference id and an
 * amount. Gold, ruby and box rewards use the Sprite child, while item rewards use the ItemImg
 * child with a grade frame and an inner image. Every matching branch writes a Label of the form
 * name x amount. A type that matches no branch leaves both images hidden and the label untouched.
 */
using UnityEngine;

public class LobbyScene_PvPRewardContent : MonoBehaviour {
    /// <summary>
    /// Atlas for snack and medicine images.
    /// </summary>
    public UIAtlas m_pItemAtlas;
    /// <summary>
    /// Atlas for the images of all other item types.
    /// </summary>
    public UIAtlas m_pInvenAtlas;

	public void Init(int iType, int iRefId, int iRef)
    {
        // Both image children start hidden; each branch turns on only the one it uses.
        transform.Find("Sprite").gameObject.SetActive(false);
        transform.Find("ItemImg").gameObject.SetActive(false);

        if (iType == (int)Reward.HEROSHIP.GOLD)
        {
            transform.Find("Sprite").gameObject.SetActive(true);
            transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_gold";
            transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("NORMAL_GOODS") + " x " + iRef;
            // Scale is set in every branch because the Sprite child is shared: currency icons use
            // 1 and box icons use 0.5.
            transform.Find("Sprite").transform.localScale = new Vector3(1, 1, 1);
        }
        else if (iType == (int)Reward.HEROSHIP.RUBY)
        {
            transform.Find("Sprite").gameObject.SetActive(true);
            transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_ruby";
            transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("SPECIAL_GOODS") + " x " + iRef;
            transform.Find("Sprite").transform.localScale = new Vector3(1, 1, 1);
        }
        else if (iType == (int)Reward.HEROSHIP.BOX)
        {
            transform.Find("Sprite").gameObject.SetActive(true);

            string strName = string.Empty;

        // Box icon and name are chosen by box kind; the four material kinds share one icon, and
        // unknown ids fall back to the random box icon with the generic RANDOM_BOX name.
        if (iRefId == (int)GachaBox.RewardType.AD)
        {
            transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_adbox";
            strName = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
        }
            else if (iRefId == (int)GachaBox.RewardType.CITIZENBOX)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_citizenbox";
                strName = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
            }
            else if (iRefId == (int)GachaBox.RewardType.NAMED_CITIZENBOX)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_namedcitizenbox";
                strName = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
            }
            else if (iRefId == (int)GachaBox.RewardType.RANDOMBOX)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_randombox";
                strName = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
            }
            else if (iRefId == (int)GachaBox.RewardType.EQUIPMENTBOX)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_equipmentbox";
                strName = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
            }
            else if (iRefId == (int)GachaBox.RewardType.MUBOX)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_mubox";
                strName = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
            }
            else if (iRefId == (int)GachaBox.RewardType.MATERIAL_BASIC || iRefId == (int)GachaBox.RewardType.MATERIAL_COTTON || iRefId == (int)GachaBox.RewardType.MATERIAL_LEATHER || iRefId == (int)GachaBox.RewardType.MATERIAL_STEAL)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_materialbox";
                strName = LanguageManager.GetInst().GetText("REWARD_GACHA_NAME_" + iRefId);
            }
            else
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_1_icon_randombox";
                strName = LanguageManager.GetInst().GetText("RANDOM_BOX");
            }

            transform.Find("Sprite").transform.localScale = new Vector3(0.5f, 0.5f, 1);
            // Box label example: a citizen box with amount 2 reads as its localized name followed
            // by " x 2".
            transform.Find("Label").GetComponent<UILabel>().text = strName + " x " + iRef;
        }
        else if (iType == (int)Reward.HEROSHIP.ITEM)
    {
        transform.Find("ItemImg").gameObject.SetActive(true);
        // Here the reference id is an item id, and the amount is the quantity shown in the label.
        ItemManager.ItemData item = ItemManager.GetInst().GetItemData(iRefId);

        // The frame follows item grade, using the same profilebox sprites as the citizen cards; a
        // grade outside these three leaves the frame's previous sprite.
        if (item.m_iGrade == ItemManager.Grade.Normal)
        {
            transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox";
        }
        else if (item.m_iGrade == ItemManager.Grade.Rare)
        {
            transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_rare";
        }
        else if (item.m_iGrade == ItemManager.Grade.Uniq)
        {
            transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_uniq";
        }

        // Snack and medicine images come from m_pItemAtlas with the prefix item_; suits, masks and
        // pets come from m_pInvenAtlas with the prefixes inven_, inven_mask_ and inven_pet_.
        if (item.m_iType == ItemManager.Type.Snack || item.m_iType == ItemManager.Type.Medicine)
        {
            transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().atlas = m_pItemAtlas;
        }
        else
        {
            transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().atlas = m_pInvenAtlas;
        }

        if (item.m_iType == ItemManager.Type.Snack)
        {
            transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "item_" + item.m_strResName;
        }
        else if (item.m_iType == ItemManager.Type.Suit)
        {
            transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "inven_" + item.m_strResName;
        }
        else if (item.m_iType == ItemManager.Type.Mask)
        {
            transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "inven_mask_" + item.m_strResName;
        }
        else if (item.m_iType == ItemManager.Type.Pet)
        {
            transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "inven_pet_" + item.m_strResName;
        }
        else if (item.m_iType == ItemManager.Type.Medicine)
        {
            transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "item_" + item.m_strResName;
        }

        // Item names are looked up as ITEM_ plus the item id.
        transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("ITEM_" + item.m_iId) + " x " + iRef;
    }
}
}
