/*
 * Fills one citizen card in the occupation citizen list from a CharacterManager.CharacterOwn and,
 * when tapped, hands that citizen to the lobby controller for invasion selection. Init must run
 * before OnClick, since it stores the character that OnClick reads. The card shows either an
 * auto-explore state or AP/DP numbers, then the name, level, HP and RP bars, a rarity frame and a
 * layered portrait of body, hair, suit, mask and a face chosen by mood. Data comes from the
 * CharacterManager, ItemManager, MapManager and GlobalManager singletons, and OnClick finds the
 * controller through the object named SceneController.
 */
using UnityEngine;
using Resources2DDL;
using ChemiJson;

public class LobbyScene_OccuaptionCitizenContent : MonoBehaviour
{
    /// <summary>
    /// Character shown on this card; set by Init and read again by OnClick.
    /// </summary>
    CharacterManager.CharacterOwn m_pCharacterOwn;

    public void Init(CharacterManager.CharacterOwn characterOwn)
    {
        m_pCharacterOwn = characterOwn;

        // All three status children are hidden first so that only one mode below ends up visible:
        // Auto for auto-exploring citizens, or Ap and Dp for the rest.
        transform.Find("Ap").gameObject.SetActive(false);
        transform.Find("Dp").gameObject.SetActive(false);
        transform.Find("Auto").gameObject.SetActive(false);

        if (MapManager.GetInst().IsAutoExploreCharacter(m_pCharacterOwn.m_iId))
        {
            GetComponent<UISprite>().spriteName = "invasion_chabox_auto";
            transform.Find("Auto").gameObject.SetActive(true);
        }
        else
        {
            GetComponent<UISprite>().spriteName = "invasion_chabox";
            transform.Find("Ap").gameObject.SetActive(true);
            transform.Find("Dp").gameObject.SetActive(true);
            transform.Find("Ap").GetComponent<UILabel>().text = "AP " + CharacterManager.GetInst().GetCharacterAp(m_pCharacterOwn);
            transform.Find("Dp").GetComponent<UILabel>().text = "DP " + CharacterManager.GetInst().GetCharacterNowDp(m_pCharacterOwn);
        }

        transform.Find("Name").GetComponent<UILabel>().text = m_pCharacterOwn.m_pData.m_strName;

        // Names wider than 70 are trimmed one character at a time until the label fits, then "..."
        // is appended; the width test runs before the ellipsis is added, so the final text can be
        // slightly wider than 70.
        if (transform.Find("Name").GetComponent<UILabel>().width > 70)
        {
            while (transform.Find("Name").GetComponent<UILabel>().width > 70)
                transform.Find("Name").GetComponent<UILabel>().text = transform.Find("Name").GetComponent<UILabel>().text.Substring(0, transform.Find("Name").GetComponent<UILabel>().text.Length - 1);

            transform.Find("Name").GetComponent<UILabel>().text = transform.Find("Name").GetComponent<UILabel>().text + "...";
        }

        transform.Find("Level").GetComponent<UILabel>().text = "Lv." + CharacterManager.GetInst().GetCitizenLevelByExp(m_pCharacterOwn.GetExp());
        // Each bar is the ratio of current to maximum, computed in float, e.g. 30 HP of 120 gives
        // 0.25.
        transform.Find("Hp/Slider").GetComponent<UISlider>().value = (float)CharacterManager.GetInst().GetNowHp(m_pCharacterOwn) / (float)CharacterManager.GetInst().GetMaxHp(m_pCharacterOwn);
        transform.Find("Rp/Slider").GetComponent<UISlider>().value = (float)CharacterManager.GetInst().GetNowRp(m_pCharacterOwn) / (float)CharacterManager.GetInst().GetMaxRp(m_pCharacterOwn);

        transform.Find("CitizenImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox";

        if (m_pCharacterOwn.m_pData.m_iRareType == (int)CharacterManager.RareType.Rare)
            transform.Find("CitizenImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_rare";
        else if (m_pCharacterOwn.m_pData.m_iRareType == (int)CharacterManager.RareType.Uniq)
            transform.Find("CitizenImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_uniq";

        // The suffix "_w" marks female suit sprites; it stays empty for other sex types and is
        // added only for suits that are not shared between sexes.
        string strSex = string.Empty;
        if (m_pCharacterOwn.m_pData.m_iSexType == (int)CharacterManager.SexType.Women)
        {
            strSex = "_w";
        }

        transform.Find("CitizenImg/Body").GetComponent<UISprite>().spriteName = PublicFunction.GetCharacterSkinName(m_pCharacterOwn.m_pData.m_iSkinColorId, m_pCharacterOwn.m_pData.m_iSexType, m_pCharacterOwn.m_pData.m_iGrade);

        transform.Find("CitizenImg/Hair").gameObject.SetActive(false);

        // A hair id of 0 means no hair, so the Hair child stays hidden.
        if (m_pCharacterOwn.m_pData.m_iHairId != 0)
        {
            transform.Find("CitizenImg/Hair").gameObject.SetActive(true);
            transform.Find("CitizenImg/Hair").GetComponent<UISprite>().spriteName = "thumbnail_hair_" + CharacterManager.GetInst().GetHairData(m_pCharacterOwn.m_pData.m_iHairId).m_strCitizenResName;
        }

        // Suit and Mask start hidden; the loop turns each one on only if an item of that type is
        // equipped, and a later item of the same type overwrites the sprite set by an earlier one.
        transform.Find("CitizenImg").Find("Suit").gameObject.SetActive(false);
        transform.Find("CitizenImg").Find("Mask").gameObject.SetActive(false);

        for (int i = 0; i < m_pCharacterOwn.m_lEquipItem.Count; i++)
        {
            if (ItemManager.GetInst().GetItemData(m_pCharacterOwn.m_lEquipItem[i].m_iId).m_iType == ItemManager.Type.Suit)
            {
                transform.Find("CitizenImg/Suit").gameObject.SetActive(true);

                if (ItemManager.GetInst().GetSuitItemDataByItemId(m_pCharacterOwn.m_lEquipItem[i].m_iId).m_isSexSharing == false)
                {
                    transform.Find("CitizenImg/Suit").GetComponent<UISprite>().spriteName = "thumbnail_" + ItemManager.GetInst().GetItemData(m_pCharacterOwn.m_lEquipItem[i].m_iId).m_strResName + strSex;
                }
                else
                {
                    transform.Find("CitizenImg/Suit").GetComponent<UISprite>().spriteName = "thumbnail_" + ItemManager.GetInst().GetItemData(m_pCharacterOwn.m_lEquipItem[i].m_iId).m_strResName;
                }
            }
            else if (ItemManager.GetInst().GetItemData(m_pCharacterOwn.m_lEquipItem[i].m_iId).m_iType == ItemManager.Type.Mask)
            {
                transform.Find("CitizenImg/Mask").gameObject.SetActive(true);
                transform.Find("CitizenImg/Mask").GetComponent<UISprite>().spriteName = "thumbnail_mask_" + ItemManager.GetInst().GetItemData(m_pCharacterOwn.m_lEquipItem[i].m_iId).m_strResName;
            }
        }

        // Face priority: any nonzero desire id gives the angry face; otherwise a happiness rate at
        // or below the SAD_HAPPINESS constant gives sad. For example, with the constant at 30, a
        // rate of 30 is sad and 31 is happy.
        if (m_pCharacterOwn.m_iDesireId != 0)
        {
            transform.Find("CitizenImg/Face").GetComponent<UISprite>().spriteName = "thumbnail_" + CharacterManager.GetInst().GetFaceData(m_pCharacterOwn.m_pData.m_iFaceId).m_strCitizenResName + "_angry";
        }
        else
        {
            if (CharacterManager.GetInst().GetNowHappinessRate(m_pCharacterOwn) <= int.Parse(GlobalManager.GetInst().GetConstValue("SAD_HAPPINESS")))
            {
                transform.Find("CitizenImg/Face").GetComponent<UISprite>().spriteName = "thumbnail_" + CharacterManager.GetInst().GetFaceData(m_pCharacterOwn.m_pData.m_iFaceId).m_strCitizenResName + "_sad";
            }
            else
            {
                transform.Find("CitizenImg/Face").GetComponent<UISprite>().spriteName = "thumbnail_" + CharacterManager.GetInst().GetFaceData(m_pCharacterOwn.m_pData.m_iFaceId).m_strCitizenResName + "_happy";
            }
        }
    }

    public void OnClick()
    {
        // Cards of auto-exploring citizens ignore taps. Other cards close the list panel, record
        // the character as the controller's selection and then open the info panel in
        // invasion-select state, so the selection is already set when the panel opens.
        if (MapManager.GetInst().IsAutoExploreCharacter(m_pCharacterOwn.m_iId) == false)
        {
            LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

            pLobbyScene.m_pOccupationCitizenListPanel.GetComponent<LobbyScene_OccuaptionCitizenPanel>().OnlyClosePanel();
            pLobbyScene.m_pSelectCharacter = m_pCharacterOwn;
            pLobbyScene.OpenCitizenInfoPanel(LobbyScene_CitizenInfoPanel.PanelState.InvasionSelect);
        }
    }
}
