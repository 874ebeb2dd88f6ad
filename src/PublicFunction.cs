using UnityEngine;

/// <summary>
/// Shared look-ups for sprites and texts of characters and rewards.
/// </summary>
public static class PublicFunction
{
    /// <summary>The body sprite: citizen or mutant (by grade), man or woman, skin colour.</summary>
    public static string GetCharacterSkinName(int skinColorId, int sexType, int posType)
    {
        string strPos = posType == DefineManager.CharacterPosType.Mutation ? "mutant" : "citizen";
        string strSex = sexType == DefineManager.SexType.Woman ? "woman" : "man";
        return strPos + "_" + strSex + "_skin" + skinColorId;
    }

    /// <summary>An item not collected yet is new.</summary>
    public static bool isNewCollectItem(int itemId)
    {
        return ItemManager.GetInst().GetItemData(itemId).m_isCollect == false;
    }

    /// <summary>The icon sprite of a reward (RewardManager.Type) and its ref id.</summary>
    public static string GetIconName(int rewardType, int refId)
    {
        switch ((RewardManager.Type)rewardType)
        {
            case RewardManager.Type.Gold: return "lobby_icon_gold";
            case RewardManager.Type.Ruby: return "lobby_icon_ruby";
            case RewardManager.Type.Fuel: return "lobby_icon_fuel";
            case RewardManager.Type.PrepareBuff:
                return BuffManager.GetInst().GetPrepareBuff(refId).m_strResName;
            case RewardManager.Type.Gacha: return "gacha_box_" + refId;
            case RewardManager.Type.Character: return "thumbnail_named_" + refId;
            case RewardManager.Type.Item:
                ItemManager.ItemData item = ItemManager.GetInst().GetItemData(refId);
                if (item.m_iType == ItemManager.Type.Snack || item.m_iType == ItemManager.Type.Medicine)
                    return "item_" + item.m_strResName;
                if (item.m_iType == ItemManager.Type.Mask)
                    return "inven_mask_" + item.m_strResName;
                if (item.m_iType == ItemManager.Type.Equipment)
                    return "inven_pet_" + item.m_strResName;
                return "inven_" + item.m_strResName;
        }
        return string.Empty;
    }

    /// <summary>
    /// Shows a reward: the frame by the item's grade, the icon in its atlas (snacks and medicine in
    /// the item atlas, other items in the inventory atlas, the rest in the lobby atlas) and the count.
    /// </summary>
    public static void IconSetting(int rewardType, int refId, int count, UISprite background, UISprite icon, UILabel countLabel, UIAtlas itemAtlas, UIAtlas invenAtlas, UIAtlas lobbyAtlas)
    {
        background.spriteName = "lobby_content_profilebox";
        icon.atlas = lobbyAtlas;
        if ((RewardManager.Type)rewardType == RewardManager.Type.Item)
        {
            ItemManager.ItemData item = ItemManager.GetInst().GetItemData(refId);
            if (item.m_iGrade == ItemManager.Grade.Rare)
                background.spriteName = "lobby_content_profilebox_rare";
            else if (item.m_iGrade == ItemManager.Grade.Uniq)
                background.spriteName = "lobby_content_profilebox_uniq";
            icon.atlas = item.m_iType == ItemManager.Type.Snack || item.m_iType == ItemManager.Type.Medicine ? itemAtlas : invenAtlas;
        }
        icon.spriteName = GetIconName(rewardType, refId);
        countLabel.text = "x " + count;
    }

    /// <summary>The text of a reward: its name and count.</summary>
    public static string GetItemDesc(int rewardType, int refId, int count)
    {
        LanguageManager lm = LanguageManager.GetInst();
        switch ((RewardManager.Type)rewardType)
        {
            case RewardManager.Type.Gold: return lm.GetText("GOLD") + " x " + count;
            case RewardManager.Type.Ruby: return lm.GetText("RUBY") + " x " + count;
            case RewardManager.Type.Fuel: return lm.GetText("FUEL") + " x " + count;
            case RewardManager.Type.PrepareBuff: return lm.GetText("PREPARE_BUFF_NAME_" + refId) + " x " + count;
            case RewardManager.Type.Gacha: return lm.GetText("REWARD_GACHA_NAME_" + refId) + " x " + count;
            case RewardManager.Type.Character: return lm.GetText("CITIZEN_NAMED_NAME_" + refId);
            case RewardManager.Type.Item: return lm.GetText("ITEM_" + refId) + " x " + count;
        }
        return string.Empty;
    }
}
