/*
 * Builds the lobby's collection event list once, when the panel wakes. It creates one title header
 * for each distinct event title and one content row for each event, all under a UITable. Show and
 * Refersh then hide ended type 1 events, show a header only while one of its rows is visible,
 * re-lay out the table and update the lobby button count.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionEventPanel : MonoBehaviour
{
    private LobbyScene_Controller lobbyScene;
    private GameObject go_RemainNull;
    private UITable tb_Content;
    private GameObject go_TitleContent;
    private GameObject go_EventContent;
    /// <summary>
    /// One header per distinct event title, found by comparing title strings.
    /// </summary>
    private List<CollectionEventTitleContent> li_Title = new List<CollectionEventTitleContent>();
    /// <summary>
    /// Indexed in parallel with the manager's event list: row i shows event i. Refersh relies on
    /// that order being kept.
    /// </summary>
    private List<CollectionEventContent> li_Content = new List<CollectionEventContent>();
    private int remainTime;
    /// <summary>
    /// Cleared on each refresh and not otherwise used in the code shown.
    /// </summary>
    private Dictionary<string, int> activeTitle = new Dictionary<string, int>();
    void Awake()
    {
        lobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        tb_Content = transform.Find("Scroll View/Table").GetComponent<UITable>();
        go_RemainNull = transform.Find("BackGround/RemainNull").gameObject;
        go_TitleContent = Resources.Load<GameObject>("Obj/CollectionEvent/CollectionEventTitle");
        go_EventContent = Resources.Load<GameObject>("Obj/CollectionEvent/CollectionEventContent");

        List<CollectionEventManager.EventItem> list_EventItem = CollectionEventManager.Instance.GetEventList();
        for (int i = 0; i < list_EventItem.Count; i++) {
            // Events that share a title share a single header. Init is called only for the first
            // event seen with that title.
            CollectionEventTitleContent findTitle = li_Title.Find(r => r.title == list_EventItem[i].title);
            if (findTitle == null) {
                findTitle = Instantiate(go_TitleContent, tb_Content.transform).GetComponent<CollectionEventTitleContent>();
                findTitle.Init(this, list_EventItem[i]);
                li_Title.Add(findTitle);
            }
        

            // A row is created for every event, whether or not its header already existed, so the
            // row count equals the event count.
            CollectionEventContent temp = Instantiate(go_EventContent, tb_Content.transform).GetComponent<CollectionEventContent>();
            li_Content.Add(temp);
        }
    }

    /// <summary>
    /// 열기
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        lobbyScene.m_pBlackBG.SetActive(true);
        Refersh();
    }

    /// <summary>
    /// 닫기
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        lobbyScene.m_pBlackBG.SetActive(false);
    }

    /// <summary>
    /// 새로고침
    /// </summary>
    public void Refersh()
    {
        activeTitle.Clear();
        List<CollectionEventManager.EventItem> list_EventItem = CollectionEventManager.Instance.GetEventList();
        for (int i = 0; i < list_EventItem.Count; i++) {
            if (list_EventItem[i].eventType == 1) {
                // A type 1 event is hidden once its end time has passed or its count has reached a
                // non-zero maxCount. These are the same rules RemainEventCount uses.
                bool isMaxCollect = list_EventItem[i].currentCount >= list_EventItem[i].maxCount && list_EventItem[i].maxCount != 0;
                remainTime = list_EventItem[i].endTime - SubUtill.GetServerTime();
                if (remainTime <= 0 || isMaxCollect) {
                    li_Content[i].gameObject.SetActive(false);
                    continue;
                }
            }
            // Only visible rows are given data. A row that has never been refreshed has no data,
            // hence the null check when headers are matched below.
            li_Content[i].gameObject.SetActive(true);
            li_Content[i].Refresh(list_EventItem[i]);
        }
        // Each header starts hidden and is shown only if at least one active row carries its
        // title.
        for (int i = 0; i < li_Title.Count; i++) {
            li_Title[i].gameObject.SetActive(false);
            List<CollectionEventContent> findList = li_Content.FindAll(r => r.data != null && r.data.title == li_Title[i].title);
            for(int j = 0; j < findList.Count; j++) {
                if (findList[j].gameObject.activeSelf) {
                    li_Title[i].gameObject.SetActive(true);
                    break;
                }
            }
        }

        // Reposition runs after every row and header has been toggled, so the table lays out only
        // the visible items.
        tb_Content.Reposition();
        int remainCount = CollectionEventManager.Instance.RemainEventCount();
        go_RemainNull.SetActive(remainCount == 0);
        lobbyScene.SetActiveCollectionEventButton(remainCount);
    }

    public void OnClick_Close()
    {
        Hide();
    }
}
