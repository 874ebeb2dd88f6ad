/*
 * Shows one collection theme: a title with how many of its citizens have been collected, up to
 * four citizen cards, the theme reward and a claim button. Refresh matches the theme to the server
 * record with the same id. It marks each citizen as collected when that record lists its id, then
 * fills the cards, title, button label, height and reward icon. OnClick_Recive sends the claim
 * only when every citizen is collected and the record does not show the reward as already taken.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CollectionRewardContent : MonoBehaviour
{
    private LobbyScene_Controller lobbyScene;
    private CollectionRewardPanel parent;
    private UILabel lb_Title;
    private UISprite sp_BG;

    [SerializeField]
    private UIAtlas m_pLobbyAtlas;      // 로비 
    [SerializeField]
    private UIAtlas m_pInvenAtlas;      // 인벤토리
    [SerializeField]
    private UIAtlas m_pItemAtlas;       // 상점

    private UISprite sp_itemBG;
    private UISprite sp_itemIcon;
    private UILabel lb_itemCount;
    private UILabel lb_itemDesc;
    private UIGrid gr_Character;
    private UILabel lb_Recive;

    [HideInInspector]
    public CollectionRewardManager.ThemaData data;
    /// <summary>
    /// Null when the server has no record for this theme. In that case no citizen counts as
    /// collected and the claim is refused.
    /// </summary>
    private CollectionRewardManager.CharacterCollectionData findServerData;

    [SerializeField]
    private GameObject go_Content;
    /// <summary>
    /// How many of the theme's citizens the server lists as collected. Recomputed on every Refresh.
    /// </summary>
    private int getRewardCount;
    private List<CollectionRewardCharacterContent> li_Content = new List<CollectionRewardCharacterContent>();

    void Awake()
    {
        lb_Title = transform.Find("Title/Label_Title").GetComponent<UILabel>();
        sp_BG = transform.Find("BG").GetComponent<UISprite>();

        sp_itemBG = sp_BG.transform.Find("ItemImg").GetComponent<UISprite>();
        sp_itemIcon = sp_BG.transform.Find("ItemImg/Img").GetComponent<UISprite>();
        lb_itemCount = sp_BG.transform.Find("ItemImg/Count").GetComponent<UILabel>();
        lb_itemDesc = sp_BG.transform.Find("ItemDesc").GetComponent<UILabel>();
        lb_Recive = sp_BG.transform.Find("ResiveButton/Label").GetComponent<UILabel>();

        gr_Character = sp_BG.transform.Find("Grid").GetComponent<UIGrid>();

        lobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        // A fixed pool of four cards is created. Refresh fills only as many as the theme has
        // citizens and hides the rest.
        for(int i = 0; i < 4; i++) {
            CollectionRewardCharacterContent temp = Instantiate(go_Content, gr_Character.transform).GetComponent<CollectionRewardCharacterContent>();
            li_Content.Add(temp);
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    /// <param name="_data"></param>
    public void Refresh(CollectionRewardManager.ThemaData _data)
    {
        data = _data;

        findServerData = CollectionRewardManager.Instance.list_ServerData.Find(r => r.id == data.id);
        getRewardCount = 0;
        bool isGetReward = false;
        for(int i = 0; i < li_Content.Count; i++) {
            if(i < data.list_Character.Count) {

                // Each card receives its own collected flag, which switches that card between its
                // progress and complete buttons.
                isGetReward = isGetCharacter(data.list_Character[i].characterId);
                if (isGetReward) { getRewardCount++; }
                li_Content[i].gameObject.SetActive(true);
                li_Content[i].Refresh(data.list_Character[i], isGetReward);
            }else {
                li_Content[i].gameObject.SetActive(false);
            }
        }

        // The normal title reads "(collected/total)". The other branch wraps the counts in NGUI's
        // [FF0000]...[-] red colour markup.
        if (getRewardCount <= data.list_Character.Count) {
            lb_Title.text = string.Format("{0}  ({1}/{2})", LanguageManager.GetInst().GetText("COLLECTION_REWARD_" + _data.id), getRewardCount, data.list_Character.Count);
        }else {
            lb_Title.text = string.Format("{0}  [FF0000]({1}/{2})[-]", LanguageManager.GetInst().GetText("COLLECTION_REWARD_" + _data.id), getRewardCount, data.list_Character.Count);
        }
        
        // A missing record or rewardComplete 0 shows the GET label; any other value shows
        // COMPLETE.
        if(findServerData == null || findServerData.rewardComplete == 0) {
            lb_Recive.text = LanguageManager.GetInst().GetText("GET");
        }else {
            lb_Recive.text = LanguageManager.GetInst().GetText("COMPLETE");
        }

        // Themes with more than two citizens get the taller 546 background; themes with two or
        // fewer get 350.
        if (data.list_Character.Count > 2) {
            sp_BG.height = 546;
        }else {
            sp_BG.height = 350;
        }
        gr_Character.Reposition();

        PublicFunction.IconSetting(data.reward_Type, data.reward_RefId, data.reward_Ref, sp_itemBG, sp_itemIcon, lb_itemCount, m_pItemAtlas, m_pInvenAtlas, m_pLobbyAtlas);
        lb_itemDesc.text = PublicFunction.GetItemDesc(data.reward_Type, data.reward_RefId, data.reward_Ref);
    }

    /// <summary>
    /// 리와드 받기 클릭
    /// </summary>
    public void OnClick_Recive()
    {
        // Requires a server record and every citizen collected. For example, 3 of 4 shows the
        // not-met message.
        if(findServerData == null || getRewardCount < data.list_Character.Count) {
            lobbyScene.OpenOkPanel(LanguageManager.GetInst().GetText("CHARACTER_REWARD_NOT_CONDITION"));
            return;
        }

        // A rewardComplete of 1 means the theme reward is already claimed, so no request is sent.
        if(findServerData.rewardComplete == 1) {
            lobbyScene.OpenOkPanel(LanguageManager.GetInst().GetText("CHARACTER_REWARD_ALLREADY_GET_REWARD"));
            return;
        }
        lobbyScene.m_pLobbyWebRequest.GetSetCharacterReward(data.id);

    }

    /// <summary>
    /// 캐릭터를 받았는지 확인
    /// </summary>
    /// <param name="_characterId"></param>
    /// <returns></returns>
    private bool isGetCharacter(int _characterId)
    {
        if (findServerData == null) {
            return false;
        }

        // True only if the server record's characterReward list contains this citizen id.
        if (findServerData.characterReward.Exists(r =>r == _characterId)) {
            return true;
        }else {
            return false;
        }
    }
}
