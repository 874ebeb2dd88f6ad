/*
 * Shows one CollectionRewardContent row per theme in CollectionRewardManager, creating the rows
 * once in Awake and matching them to themes by index each time Show refreshes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ChemiProtocol;
using ChemiJson;

public class CollectionRewardPanel : MonoBehaviour {
    LobbyScene_Controller lobbyScene; //로비데이터
    UITable tb_Content;
    GameObject go_Content;
    List<CollectionRewardContent> li_Content = new List<CollectionRewardContent>();
    void Awake() {
        lobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        tb_Content = transform.Find("Scroll View/Table").GetComponent<UITable>();
        go_Content = Resources.Load<GameObject>("Obj/CollectionReward/CollectionRewardContent");
        for(int i =0; i < CollectionRewardManager.Instance.list_ThemaData.Count; i ++) {
            CollectionRewardContent temp = Instantiate(go_Content, tb_Content.transform).GetComponent<CollectionRewardContent>();
            li_Content.Add(temp);
        }
    }

    public void Refersh() {
        for(int i = 0; i < CollectionRewardManager.Instance.list_ThemaData.Count; i ++) {
            li_Content[i].Refresh(CollectionRewardManager.Instance.list_ThemaData[i]);
        }
        // Deferred by one frame so the table repositions after the rows have applied their
        // refreshed content.
        StartCoroutine(RefreshNextFrame());
    }

    IEnumerator RefreshNextFrame() {
        yield return null;
        tb_Content.Reposition();
    }

    public void Show() {
        // Activation comes first because, when the panel starts inactive, Awake runs on that first
        // activation. Awake looks up lobbyScene, which the next line uses.
        gameObject.SetActive(true);
        lobbyScene.m_pBlackBG.SetActive(true);
        Refersh();
    }

    public void Hide() {
        gameObject.SetActive(false);
        lobbyScene.m_pBlackBG.SetActive(false);
    }

    public void OnClick_Close() {
        Hide();
    }
}
