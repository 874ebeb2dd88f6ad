/*
 * Fills one item row in a list: a new-item marker, the localized name, the count, an optional sell
 * price, a frame and icon frame chosen by grade, an icon chosen by type, and ability text. Each
 * widget is reset before it is conditionally changed, so the row can be filled again for another
 * item. Abilities are first gathered into a label-to-value dictionary from suit, mask or bot data,
 * with zero stats left out. They are then split into two label columns: the first three entries go
 * in the first column and the rest in the second.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayScene_ItemContent : MonoBehaviour
{
    public UIAtlas m_pInvenAtlas;
    public UIAtlas m_pItemAtlas;
    public UIAtlas m_pLobbyAtlas;

    /// <summary>
    /// The count is only displayed and takes part in no calculation. The id must resolve to item
    /// data, because every section reads it.
    /// </summary>
    public void InitContent(int id,int count)
    {
        ItemManager.ItemData item_data = ItemManager.GetInst().GetItemData(id);

        this.transform.Find("NewAlram").gameObject.SetActive(PublicFunction.isNewCollectItem(id));

        // The name comes from the language key "ITEM_" plus the item id and is wrapped in
        // brackets. For example, id 12 shows as "[ " + the text for ITEM_12 + " ]".
        this.transform.Find("Name").GetComponent<UILabel>().text = "[ " + LanguageManager.GetInst().GetText("ITEM_" + item_data.m_iId, string.Empty, string.Empty, string.Empty) + " ]";

        this.transform.Find("Count").GetComponent<UILabel>().text = "X " + count;

        // The price widgets are hidden first, so a row refilled for an item that can't be sold
        // doesn't show the previous item's price.
        this.transform.Find("Sprite").gameObject.SetActive(false);
        this.transform.Find("Gold").gameObject.SetActive(false);

        if (item_data.m_isSell == true)
        {
            this.transform.Find("Sprite").gameObject.SetActive(true);
            this.transform.Find("Gold").gameObject.SetActive(true);
            // The sell price comes from the grade table, looked up by the item's type, grade and
            // grade level, not from the item itself.
            this.transform.Find("Gold").GetComponent<UILabel>().text = ItemManager.GetInst().GetItemGrade(item_data.m_iType, item_data.m_iGrade, item_data.m_iGradeLevel).m_iSellGold.ToString();
        }

        this.transform.Find("ItemImg").gameObject.SetActive(true);

        // The default frames are set first. Only the Unique and Legend grades replace them below,
        // so every other grade keeps the plain box.
        this.transform.GetComponent<UISprite>().spriteName = "lobby_content_box_small";

        if(item_data.m_iType == ItemManager.Type.Species)
        {
            this.transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_etc";
        }
        else
        {
            this.transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox";
        }

        if (item_data.m_iGrade == ItemManager.Grade.Unique)
        {
            this.transform.GetComponent<UISprite>().spriteName = "lobby_content_box_small_rare";
            this.transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_rare";

        }
        else if (item_data.m_iGrade == ItemManager.Grade.Legend)
        {
            this.transform.GetComponent<UISprite>().spriteName = "lobby_content_box_small_uniq";
            this.transform.Find("ItemImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_uniq";
        }

        // The atlas is picked separately from the sprite name. A type with no branch in the
        // sprite-name chain below keeps the atlas set here with the row's previous sprite name.
        if(item_data.m_iType == ItemManager.Type.ExplorePlay || item_data.m_iType == ItemManager.Type.Species)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().atlas = m_pItemAtlas;
        }
        else if(item_data.m_iType == ItemManager.Type.RandomBox)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().atlas = m_pLobbyAtlas;
        }
        else
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().atlas = m_pInvenAtlas;
        }

        if (item_data.m_iType == ItemManager.Type.ExplorePlay)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "item_" + item_data.m_strResName;
        }
        else if (item_data.m_iType == ItemManager.Type.Suit)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "inven_" + item_data.m_strResName;
        }
        else if(item_data.m_iType == ItemManager.Type.Mask)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "inven_mask_" + item_data.m_strResName;
        }
        else if(item_data.m_iType == ItemManager.Type.Equipment)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "inven_pet_" + item_data.m_strResName;
        }
        else if(item_data.m_iType == ItemManager.Type.Species)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "item_" + item_data.m_strResName;
        }
        else if (item_data.m_iType == ItemManager.Type.RandomBox)
        {
            this.transform.Find("ItemImg").Find("Img").GetComponent<UISprite>().spriteName = "lobby_icon_randombox";
        }

        // The keys are the display labels and the values are text. Types other than Suit, Mask and
        // Equipment add nothing, which leaves both ability columns empty.
        Dictionary<string, string> ability_list = new Dictionary<string, string>();

        if(item_data.m_iType == ItemManager.Type.Suit)
        {
            // Suit stats are added in a fixed order: Rp, Con, Dex, Str, Luck, Speed. Their labels
            // are the raw stat names, not localized text.
            ItemManager.ItemSuitData suit_data = ItemManager.GetInst().GetSuitItemDataByItemId(item_data.m_iId);

            if (suit_data.m_iPlusRp != 0)
            {
                ability_list.Add("Rp", suit_data.m_iPlusRp.ToString());
            }

            if (suit_data.m_iCon != 0)
            {
                ability_list.Add("Con", suit_data.m_iCon.ToString());
            }

            if (suit_data.m_iDex != 0)
            {
                ability_list.Add("Dex", suit_data.m_iDex.ToString());
            }

            if (suit_data.m_iStr != 0)
            {
                ability_list.Add("Str", suit_data.m_iStr.ToString());
            }

            if (suit_data.m_iLuck != 0)
            {
                ability_list.Add("Luck", suit_data.m_iLuck.ToString());
            }

            if (suit_data.m_iPlusSpeed != 0)
            {
                ability_list.Add("Speed", suit_data.m_iPlusSpeed.ToString());
            }
        }
        else if(item_data.m_iType == ItemManager.Type.Mask)
        {
            // Mask stats follow the same order and use the same raw labels as suits.
            ItemManager.ItemMaskData mask_data = ItemManager.GetInst().GetMaskItemDataByItemId(item_data.m_iId);

            if (mask_data.m_iPlusRp != 0)
            {
                ability_list.Add("Rp", mask_data.m_iPlusRp.ToString());
            }

            if (mask_data.m_iCon != 0)
            {
                ability_list.Add("Con", mask_data.m_iCon.ToString());
            }

            if (mask_data.m_iDex != 0)
            {
                ability_list.Add("Dex", mask_data.m_iDex.ToString());
            }

            if (mask_data.m_iStr != 0)
            {
                ability_list.Add("Str", mask_data.m_iStr.ToString());
            }

            if (mask_data.m_iLuck != 0)
            {
                ability_list.Add("Luck", mask_data.m_iLuck.ToString());
            }

            if (mask_data.m_iPlusSpeed != 0)
            {
                ability_list.Add("Speed", mask_data.m_iPlusSpeed.ToString());
            }
        }
        else if(item_data.m_iType == ItemManager.Type.Equipment)
        {
            // Equipment uses localized labels instead. Its delay and range are floats and are
            // compared against 0 the same way as the integer stats.
            ItemManager.ItemBotData bot_data = ItemManager.GetInst().GetBotItemDataByItemId(item_data.m_iId);

            if(bot_data.m_iAttackDamage != 0)
            {
                ability_list.Add(LanguageManager.GetInst().GetText("ATTACK_DAMAGE", string.Empty, string.Empty, string.Empty), bot_data.m_iAttackDamage.ToString());
            }

            if(bot_data.m_fAttackDelay != 0)
            {
                ability_list.Add(LanguageManager.GetInst().GetText("ATTACK_DELAY", string.Empty, string.Empty, string.Empty), bot_data.m_fAttackDelay.ToString());
            }

            if(bot_data.m_fDetectRagne != 0)
            {
                ability_list.Add(LanguageManager.GetInst().GetText("DETECT_RANGE", string.Empty, string.Empty, string.Empty), bot_data.m_fDetectRagne.ToString());
            }

            // Missile traits are collected as localized tags and merged into one ability entry. A
            // Pass missile with an explosion range above 0 yields two tags.
            MissileManager.MissileData missile_data = MissileManager.GetInst().GetMissileData(bot_data.m_iMissileId);
            List<string> missile_list = new List<string>();

            if(missile_data.m_iMoveType == MissileManager.MoveType.Pass)
            {
                missile_list.Add(LanguageManager.GetInst().GetText("MISSILE_PASS", string.Empty, string.Empty, string.Empty));
            }
            else if (missile_data.m_iMoveType == MissileManager.MoveType.GuidedAttack)
            {
                missile_list.Add(LanguageManager.GetInst().GetText("MISSILE_GUIDED", string.Empty, string.Empty, string.Empty));
            }

            if(missile_data.m_fExplosionRange > 0)
            {
                missile_list.Add(LanguageManager.GetInst().GetText("MISSILE_EXPLOSION", string.Empty, string.Empty, string.Empty));
            }

            if(missile_data.m_fKnockbackPower > 0)
            {
                missile_list.Add(LanguageManager.GetInst().GetText("MISSILE_KNOCKBACK", string.Empty, string.Empty, string.Empty));
            }

            if(missile_list.Count > 0)
            {
                string total_str = string.Empty;

                // The separator goes only between tags. For example, three tags A, B and C join to
                // "A/B/C", and a single tag stays as it is.
                for (int i = 0; i < missile_list.Count; i ++ )
                {
                    total_str += missile_list[i];

                    if(i < missile_list.Count - 1)
                    {
                        total_str += "/";
                    }
                }

                ability_list.Add(LanguageManager.GetInst().GetText("MISSILE_FEATURE_FEATURE", string.Empty, string.Empty, string.Empty), total_str);
            }
        }

        // The index is the 1-based position of each entry in the dictionary's enumeration order.
        // It decides which column the entry lands in.
        int index = 1;

        string name_1 = string.Empty;
        string value_1 = string.Empty;

        string name_2 = string.Empty;
        string value_2 = string.Empty;

        foreach(KeyValuePair<string,string> pair in ability_list)
        {
            // In the first column, a newline follows each entry unless it is the last entry
            // overall or the third. For example, with five entries column one becomes "a\nb\nc"
            // and column two becomes "d\ne".
            if (index <= 3)
            {
                name_1 += pair.Key;
                // Names and values go into separate labels. Each value gets a ": " prefix, so the
                // two line up row by row when their newlines match.
                value_1 += ": " + pair.Value;

                if (ability_list.Count > index && index != 3)
                {
                    name_1 += "\n";
                    value_1 += "\n";
                }
            }
            else
            {
                name_2 += pair.Key;
                value_2 += ": " + pair.Value;

                // The second column only needs to avoid a trailing newline after the final entry.
                if (ability_list.Count > index)
                {
                    name_2 += "\n";
                    value_2 += "\n";
                }
            }

            index++;
        }

        // All four labels are always written, so they become empty strings when there are no
        // abilities or no more than three.
        this.transform.Find("AbilityName1").GetComponent<UILabel>().text = name_1;
        this.transform.Find("AbilityValue1").GetComponent<UILabel>().text = value_1;
        this.transform.Find("AbilityName2").GetComponent<UILabel>().text = name_2;
        this.transform.Find("AbilityValue2").GetComponent<UILabel>().text = value_2;
    }
}
