/*
 * Shows one named citizen as a reward card. Refresh takes the reward's CharacterData and looks up
 * the citizen's named data. It then draws a layered portrait (frame, face, body, optional hair,
 * suit and mask) and fills four stat labels and bars. It switches between the progress button
 * showing the reward and the complete button. The Block overlay stays on while the citizen is not
 * yet collected, and while it is on, OnClick_Reward sends no request.
 */
using UnityEngine;
using DG.Tweening;

public class CollectionRewardCharacterContent : MonoBehaviour
{
    private LobbyScene_Controller lobbyScene;
    private UILabel lb_Name;

    private UISprite sp_CitizenImg;
    private UISprite sp_Body;
    private UISprite sp_Hair;
    private UISprite sp_Suit;
    private UISprite sp_Mask;
    private UISprite sp_Face;

    private UILabel lb_CON;
    private UILabel lb_DEX;
    private UILabel lb_STR;
    private UILabel lb_LUCK;
    private UISprite sp_CON;
    private UISprite sp_DEX;
    private UISprite sp_STR;
    private UISprite sp_LUCK;

    private GameObject go_Progress;
    private GameObject go_Complete;
    private GameObject go_Block;

    private UISprite sp_Reward;
    private UILabel lb_Reward;

    /// <summary>
    /// Set by Refresh, so the click handlers act on whichever reward was shown last.
    /// </summary>
    private CollectionRewardManager.CharacterData data;
    private CharacterManager.CitizenNamedData characterData;

    void Awake()
    {
        lobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        lb_Name = transform.Find("Label_Name").GetComponent<UILabel>();

        sp_CitizenImg = transform.Find("CitizenImg").GetComponent<UISprite>();
        sp_Body = transform.Find("CitizenImg/Body").GetComponent<UISprite>();
        sp_Hair = transform.Find("CitizenImg/Hair").GetComponent<UISprite>();
        sp_Suit = transform.Find("CitizenImg/Suit").GetComponent<UISprite>();
        sp_Mask = transform.Find("CitizenImg/Mask").GetComponent<UISprite>();
        sp_Face = transform.Find("CitizenImg/Face").GetComponent<UISprite>();

        lb_CON = transform.Find("AbilityGrid/Con/Stat").GetComponent<UILabel>();
        lb_DEX = transform.Find("AbilityGrid/Dex/Stat").GetComponent<UILabel>();
        lb_STR = transform.Find("AbilityGrid/Str/Stat").GetComponent<UILabel>();
        lb_LUCK = transform.Find("AbilityGrid/Luck/Stat").GetComponent<UILabel>();
        sp_CON = transform.Find("AbilityGrid/Con/Slider").GetComponent<UISprite>();
        sp_DEX = transform.Find("AbilityGrid/Dex/Slider").GetComponent<UISprite>();
        sp_STR = transform.Find("AbilityGrid/Str/Slider").GetComponent<UISprite>();
        sp_LUCK = transform.Find("AbilityGrid/Luck/Slider").GetComponent<UISprite>();

        go_Progress = transform.Find("Button_Progress").gameObject;
        go_Complete = transform.Find("Button_Complete").gameObject;
        go_Block = transform.Find("Block").gameObject;

        sp_Reward = go_Progress.transform.Find("Sprite").GetComponent<UISprite>();
        lb_Reward = go_Progress.transform.Find("Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// 새로고침
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_isGetReward"></param>
    public void Refresh(CollectionRewardManager.CharacterData _data, bool _isGetReward)
    {
        data = _data;
        // The named citizen data is read fresh on every Refresh, so the collected flag behind the
        // Block overlay is current each time.
        characterData = CharacterManager.GetInst().GetCitizenNamedData(data.characterId);
        CharacterSetting();
        go_Progress.SetActive(!_isGetReward);
        go_Complete.SetActive(_isGetReward);
        // The reward icon and amount are set only while the reward is unclaimed; a claimed card
        // shows just the complete button.
        if (!_isGetReward) {
            lb_Reward.text = data.reward_Ref.ToString();
            sp_Reward.spriteName = PublicFunction.GetIconName(data.reward_Type, data.reward_RefId);
        }
        go_Block.SetActive(!characterData.m_isCollect);
    }

    /// <summary>
    /// 만들어진 캐릭터 설정
    /// </summary>
    private void CharacterSetting()
    {
        //이름 설정
        lb_Name.text = characterData.m_strName;
        // Only the Elite and Unique rarities have their own frame sprite; every other rarity uses
        // the plain profile box.
        switch (characterData.m_iRareType)
        {
            case DefineManager.CitizenRareType.Elite: sp_CitizenImg.spriteName = "lobby_content_profilebox_rare"; break;
            case DefineManager.CitizenRareType.Unique: sp_CitizenImg.spriteName = "lobby_content_profilebox_uniq"; break;
            default: sp_CitizenImg.spriteName = "lobby_content_profilebox"; break;
        }

        //얼굴
        sp_Face.spriteName = "thumbnail_" + CharacterManager.GetInst().GetFaceData(characterData.m_iFaceId).m_strCitizenResName + "_happy";
        //몸
        string SexTypePath = string.Empty;
        // The "_w" suffix is added only to suits that are not shared between sexes, in the branch
        // below.
        if (characterData.m_iSexType == DefineManager.SexType.Woman)
        {
            SexTypePath = "_w";
        }
        sp_Body.spriteName = PublicFunction.GetCharacterSkinName(characterData.m_iSkinColorId, characterData.m_iSexType, DefineManager.CharacterPosType.NPC);

        //헤어
        sp_Hair.gameObject.SetActive(false);
        // A hair id of 0 means no hair, and the hair layer stays hidden.
        if (characterData.m_iHairId != 0)
        {
            sp_Hair.gameObject.SetActive(true);
            sp_Hair.spriteName = "thumbnail_hair_" + CharacterManager.GetInst().GetHairData(characterData.m_iHairId).m_strCitizenResName;
        }

        //수트
        sp_Suit.gameObject.SetActive(false);
        sp_Mask.gameObject.SetActive(false);
        if (characterData.m_iSuitItemId != 0)
        {
            // A suit is drawn only when the item id resolves to an item of Suit type; otherwise
            // the layer stays hidden.
            if (ItemManager.GetInst().GetItemData(characterData.m_iSuitItemId).m_iType == DefineManager.ItemType.Suit)
            {
                sp_Suit.gameObject.SetActive(true);
                if (ItemManager.GetInst().GetSuitItemDataByItemId(characterData.m_iSuitItemId).m_isSexSharing == false)
                {
                    sp_Suit.spriteName = "thumbnail_" + ItemManager.GetInst().GetItemData(characterData.m_iSuitItemId).m_strResName + SexTypePath;
                }
                else
                {
                    sp_Suit.spriteName = "thumbnail_" + ItemManager.GetInst().GetItemData(characterData.m_iSuitItemId).m_strResName;
                }
            }
        }

        //마스크
        if (characterData.m_iMaskItemId != 0)
        {
            // As with the suit, only an item of Mask type makes the mask layer visible.
            if (ItemManager.GetInst().GetItemData(characterData.m_iMaskItemId).m_iType == DefineManager.ItemType.Mask)
            {
                sp_Mask.gameObject.SetActive(true);
                sp_Mask.spriteName = "thumbnail_mask_" + ItemManager.GetInst().GetItemData(characterData.m_iMaskItemId).m_strResName;
            }
        }

        // Runs after all sprite names are set, so each layer takes the native size of its new
        // sprite, hidden layers included.
        sp_Body.MakePixelPerfect();
        sp_Hair.MakePixelPerfect();
        sp_Suit.MakePixelPerfect();
        sp_Mask.MakePixelPerfect();

        //능력치설정
        lb_CON.text = string.Format("{0} / {1}", characterData.m_iCon, GlobalManager.GetInst().GetConstValue("ABILITY_CON_MAX"));
        lb_DEX.text = string.Format("{0} / {1}", characterData.m_iDex, GlobalManager.GetInst().GetConstValue("ABILITY_DEX_MAX"));
        lb_STR.text = string.Format("{0} / {1}", characterData.m_iStr, GlobalManager.GetInst().GetConstValue("ABILITY_STR_MAX"));
        lb_LUCK.text = string.Format("{0} / {1}", characterData.m_iLuck, GlobalManager.GetInst().GetConstValue("ABILITY_LUCK_MAX"));

        // The max values are stored as strings and parsed as floats, so the division yields a
        // fraction. For example, Con 30 with a max of "50" fills 0.6 of the bar.
        sp_CON.fillAmount = characterData.m_iCon / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_CON_MAX"));
        sp_DEX.fillAmount = characterData.m_iDex / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_DEX_MAX"));
        sp_STR.fillAmount = characterData.m_iStr / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_STR_MAX"));
        sp_LUCK.fillAmount = characterData.m_iLuck / float.Parse(GlobalManager.GetInst().GetConstValue("ABILITY_LUCK_MAX"));

    }

    /// <summary>
    /// 캐릭터 미리보기
    /// </summary>
    public void OnClick_Priview()
    {
        lobbyScene.characterExplainPanel.Show(data.characterId);
    }

    /// <summary>
    /// 리와드 획득
    /// </summary>
    public void OnClick_Reward()
    {
        // An active Block means the citizen is not collected, so the reward request is not sent.
        if (go_Block.activeSelf) {
            return;
        }
        lobbyScene.m_pLobbyWebRequest.GetCharacterReward(data.characterId, data.id);
    }
}
