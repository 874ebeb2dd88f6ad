/*
 * Shows a read-only card for a named citizen in the lobby: the name, a background chosen by
 * rarity, four stats as text and fill bars, and a Spine figure dressed in its costume and
 * equipment. Awake caches the child widgets by hierarchy path. Show loads the record by id, fills
 * the widgets, then copies the record into a base-data object so the CharacterManager costume
 * routines can dress the animation. Hide only deactivates the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyScene_CharacterExplainPanel :MonoBehaviour
{
    UILabel lb_Name;
    UISprite sp_BG;
    Spine.Unity.SkeletonAnimation rewardCharacterAnim;

    UILabel lb_CON;
    UILabel lb_DEX;
    UILabel lb_STR;
    UILabel lb_LUCK;

    UISprite sp_CON;
    UISprite sp_DEX;
    UISprite sp_STR;
    UISprite sp_LUCK;

    /// <summary>
    /// Record for the id passed to the latest Show call; Hide leaves it set.
    /// </summary>
    CharacterManager.CitizenNamedData characterData;


    private void Awake()
    {
        // The paths must match the prefab hierarchy, or Find returns null and GetComponent throws.
        lb_Name = transform.Find("Character/Name").GetComponent<UILabel>();
        sp_BG = transform.Find("Character/RewardBack").GetComponent<UISprite>();
        rewardCharacterAnim = transform.Find("Character/CitizenSpine").GetComponent<Spine.Unity.SkeletonAnimation>();

        lb_CON = transform.Find("Character/AbilityGrid/Con/Stat").GetComponent<UILabel>();
        lb_DEX = transform.Find("Character/AbilityGrid/Dex/Stat").GetComponent<UILabel>();
        lb_STR = transform.Find("Character/AbilityGrid/Str/Stat").GetComponent<UILabel>();
        lb_LUCK = transform.Find("Character/AbilityGrid/Luck/Stat").GetComponent<UILabel>();

        sp_CON = transform.Find("Character/AbilityGrid/Con/Slider").GetComponent<UISprite>();
        sp_DEX = transform.Find("Character/AbilityGrid/Dex/Slider").GetComponent<UISprite>();
        sp_STR = transform.Find("Character/AbilityGrid/Str/Slider").GetComponent<UISprite>();
        sp_LUCK = transform.Find("Character/AbilityGrid/Luck/Slider").GetComponent<UISprite>();
    }

    public void Show(int _id)
    {
        // The panel is activated before any cached widget is used, so that if it started inactive,
        // Awake has already filled the fields.
        gameObject.SetActive(true);
        characterData = CharacterManager.GetInst().GetCitizenNamedData(_id);
        lb_Name.text = characterData.m_strName;


        // The normal background is the default; only the Rare and Unique types replace it.
        sp_BG.spriteName = "shop_gacha_bg_nomal";
        if(characterData.m_iRareType == (int)CharacterRareType.Rare)
        {
            sp_BG.spriteName = "shop_gacha_bg_rare";
        }
        else if(characterData.m_iRareType == (int)CharacterRareType.Unique)
        {
            sp_BG.spriteName = "shop_gacha_bg_uniq";
        }

        // GetConstValue returns the maximum as text, so it is formatted as is here and parsed as a
        // float for the bars below.
        lb_CON.text = string.Format("{0} / {1}", characterData.m_iCon, GlobalManager.GetInst().GetConstValue("ABILITY_CON_MAX"));
        lb_DEX.text = string.Format("{0} / {1}", characterData.m_iDex, GlobalManager.GetInst().GetConstValue("ABILITY_DEX_MAX"));
        lb_STR.text = string.Format("{0} / {1}", characterData.m_iStr, GlobalManager.GetInst().GetConstValue("ABILITY_STR_MAX"));
        lb_LUCK.text = string.Format("{0} / {1}", characterData.m_iLuck, GlobalManager.GetInst().GetConstValue("ABILITY_LUCK_MAX"));

        // The fill is the stat divided by its maximum, for example Con 30 with a maximum of "50"
        // gives the label "30 / 50" and a fill of 0.6.
        sp_CON.fillAmount = characterData.m_iCon / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_CON_MAX"));
        sp_DEX.fillAmount = characterData.m_iDex / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_DEX_MAX"));
        sp_STR.fillAmount = characterData.m_iStr / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_STR_MAX"));
        sp_LUCK.fillAmount = characterData.m_iLuck / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_LUCK_MAX"));

        // The costume setters take base data, so the named record is copied into it with a fixed
        // citizen grade and a starting pollution level of 0.
        CharacterManager.CharacterBaseData _info = new CharacterManager.CharacterBaseData();

        _info.m_strName = characterData.m_strName;

        _info.m_iRareType = characterData.m_iRareType;

        _info.m_iSexType = characterData.m_iSexType;

        _info.m_iSkinColorId = characterData.m_iSkinColorId;
        _info.m_iHairId = characterData.m_iHairId;
        _info.m_iFaceId = characterData.m_iFaceId;

        _info.m_iJobId = characterData.m_iJobId;

        _info.m_iGrade = CharacterData.eGrade.CITIZEN;

        _info.m_iCon = characterData.m_iCon;
        _info.m_iDex = characterData.m_iDex;
        _info.m_iStr = characterData.m_iStr;
        _info.m_iLuck = characterData.m_iLuck;

        _info.m_iStartPollutionLevel = 0;

        // A zero item id means the slot is empty and is skipped, so the list holds between zero
        // and three items, each with a count of 1.
        List<ItemManager.Item> equipItemList = new List<ItemManager.Item>();

        if (characterData.m_iMaskItemId != 0)
        {
            equipItemList.Add(new ItemManager.Item()
            {
                m_iId = characterData.m_iMaskItemId,
                m_iCount = 1
            });
        }
        if (characterData.m_iSuitItemId != 0)
        {
            equipItemList.Add(new ItemManager.Item()
            {
                m_iId = characterData.m_iSuitItemId,
                m_iCount = 1
            });
        }
        if (characterData.m_iBotItemId != 0)
        {
            equipItemList.Add(new ItemManager.Item()
            {
                m_iId = characterData.m_iBotItemId,
                m_iCount = 1
            });
        }

        // The body and base look are set first, then the face with the "happy" expression, then
        // the equipped items.
        CharacterManager.GetInst().SetBaseCostume(rewardCharacterAnim, _info);
        CharacterManager.GetInst().SetFaceCostume(rewardCharacterAnim, _info, "happy");
        CharacterManager.GetInst().SetEquipItemCostume(rewardCharacterAnim, _info, equipItemList);
    }

    public void Hide()
    {
        // Only hides the panel. The cached widgets and the last record stay in memory for the next
        // Show.
        gameObject.SetActive(false);
    }

}
