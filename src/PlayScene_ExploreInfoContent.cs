/*
 * Fills one explore-info entry: a label on this object shows a message, and an optional child icon
 * named "Sprite" shows a currency or item picture. Init stores its arguments in the public fields,
 * writes the text, and then chooses the icon's atlas, sprite name and scale. Normal entries hide
 * the icon. Gold and Ruby use fixed lobby icons at scale 1. Item entries look up the item's data,
 * build the sprite name from its type prefix and resource name, and scale the icon to 1.3.
 */
using UnityEngine;

public class PlayScene_ExploreInfoContent : MonoBehaviour
{
    public enum Type
    {
        Normal,
        Gold,
        Ruby,
        Item,
    }

    [HideInInspector]
    public Type m_eType;
    [HideInInspector]
    public string m_strMessage;
    [HideInInspector]
    public int m_iItemId;

    public UIAtlas m_pInvenAtlas;
    public UIAtlas m_pLobbyAtlas;
    public UIAtlas m_pThumbnailAtlas;

    /// <summary>
    /// The three atlas fields must be assigned before this runs, because every icon branch reads
    /// one of them. The id is only used when the type is Item.
    /// </summary>
    public void Init(string str,Type type,int id = 0)
    {
        m_strMessage = str;
        m_eType = type;
        m_iItemId = id;

        this.transform.GetComponent<UILabel>().text = str;

        if(type == Type.Normal)
        {
            // Normal hides the icon without touching its atlas, name or scale, so a reused entry
            // keeps those until it is shown again.
            this.transform.Find("Sprite").gameObject.SetActive(false);
        }
        else
        {
            this.transform.Find("Sprite").gameObject.SetActive(true);

            if (type == Type.Gold)
            {
                this.transform.Find("Sprite").GetComponent<UISprite>().atlas = m_pLobbyAtlas;
                this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_gold";

                this.transform.Find("Sprite").transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (type == Type.Ruby)
            {
                this.transform.Find("Sprite").GetComponent<UISprite>().atlas = m_pLobbyAtlas;
                this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_ruby";

                this.transform.Find("Sprite").transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (type == Type.Item)
            {
                // The item's type decides both the atlas and the sprite-name prefix. For example,
                // an ExplorePlay item with resource name "bomb" gets the thumbnail atlas and the
                // sprite "item_bomb".
                ItemManager.ItemData data = ItemManager.GetInst().GetItemData(id);
                if(data.m_iType == ItemManager.Type.ExplorePlay)
                {
                    this.transform.Find("Sprite").GetComponent<UISprite>().atlas = m_pThumbnailAtlas;
                    this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "item_" + data.m_strResName;
                }
                else
                {
                    // This sets the inventory atlas first. An item type with no branch below keeps
                    // it together with whatever sprite name the icon already had.
                    this.transform.Find("Sprite").GetComponent<UISprite>().atlas = m_pInvenAtlas;

                    if (data.m_iType == ItemManager.Type.Suit)
                    {
                        this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "inven_" + data.m_strResName;
                    }
                    else if (data.m_iType == ItemManager.Type.Mask)
                    {
                        this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "inven_mask_" + data.m_strResName;
                    }
                    else if (data.m_iType == ItemManager.Type.Equipment)
                    {
                        this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "inven_pet_" + data.m_strResName;
                    }
                    else if (data.m_iType == ItemManager.Type.Species)
                    {
                        // Species replaces the inventory atlas that was just set, so these items
                        // end up drawn like ExplorePlay items, from the thumbnail atlas with the
                        // "item_" prefix.
                        this.transform.Find("Sprite").GetComponent<UISprite>().atlas = m_pThumbnailAtlas;
                        this.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "item_" + data.m_strResName;
                    }
                }

                // Every item icon is scaled to 1.3, while Gold and Ruby reset the scale to 1.
                // Because of this, a reused entry never keeps a stale scale from an earlier type.
                this.transform.Find("Sprite").transform.localScale = new Vector3(1.3f, 1.3f, 1f);
            }
        }
    }
}
