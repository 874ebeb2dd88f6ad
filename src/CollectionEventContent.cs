using UnityEngine;

/// <summary>
/// Row for one collection event: the items it needs against what the inventory holds, its count
/// against its maximum, its reward and the claim button.
/// </summary>
public class CollectionEventContent : MonoBehaviour
{
    private LobbyScene_Controller lobbyScene;

    [HideInInspector]
    public CollectionEventManager.EventItem data;

    void Awake()
    {
        lobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
    }

    public void Refresh(CollectionEventManager.EventItem _data)
    {
        data = _data;
        for (int i = 0; i < data.li_NeedItem.Count; i++)
        {
            Transform needItem = transform.Find("NeedItem" + i);
            needItem.Find("Img").GetComponent<UISprite>().spriteName = PublicFunction.GetIconName((int)RewardManager.Type.Item, data.li_NeedItem[i].id);
            needItem.Find("Count").GetComponent<UILabel>().text = GetHaveCount(data.li_NeedItem[i].id) + "/" + data.li_NeedItem[i].count;
        }
        transform.Find("Reward/Img").GetComponent<UISprite>().spriteName = PublicFunction.GetIconName(data.rewardType, data.rewardRefID);
        transform.Find("Reward/Count").GetComponent<UILabel>().text = "x " + data.rewardRef;
        transform.Find("Label_Count").GetComponent<UILabel>().text = data.currentCount + "/" + data.maxCount;
        transform.Find("Button_Claim").GetComponent<UIButton>().normalSprite = IsClaimable() ? "btn_collect_on" : "btn_collect_off";
    }

    static int GetHaveCount(int itemId)
    {
        ItemManager.Item item = InventoryManager.GetInst().m_lItemInventory.Find(r => r.m_iId == itemId);
        return item == null ? 0 : item.m_iCount;
    }

    /// <summary>The count is below its maximum (0: none) and the inventory holds every needed item.</summary>
    public bool IsClaimable()
    {
        return (data.maxCount == 0 || data.currentCount < data.maxCount) && data.li_NeedItem.TrueForAll(r => GetHaveCount(r.id) >= r.count);
    }

    public void OnClick_Claim()
    {
        if (IsClaimable())
            lobbyScene.m_pLobbyWebRequest.CollectionEventReward(data.srl);
    }
}
