/*
 * Keeps the list of collection events in memory and keeps each event's progress count up to date.
 * ParseEvent turns the server's event array into EventItem entries, each with a zero count and its
 * required items. Init is the only method that clears the list, so calling ParseEvent again
 * without Init appends duplicates. ParseEventCount_Json later matches count updates to events by
 * srl. Events of type 1 take the server count directly. Other events go through CheckEventCycle,
 * which treats endTime as a repeating cycle length. ParseCollectionReward records a claimed reward
 * and deducts the required items from the shared inventory. RemainEventCount and
 * CheckEventCycleRemain let the UI show how many events remain and the time left in a cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using ChemiJson;
using System;

/// <summary>
/// Singleton holding the collection events parsed from the server; it survives scene loads. One
/// placed in a scene registers itself in Awake, else the first access to Instance creates it.
/// </summary>
public class CollectionEventManager : MonoBehaviour
{
    /// <summary>
    /// One event as parsed from the server; currentCount and eventCycle are filled later by the
    /// count and reward updates.
    /// </summary>
    [System.Serializable]
    public class EventItem
    {
        public string title;
        public int srl;
        public int startTime;
        public int endTime;
        public int currentCount;
        /// <summary>
        /// A maxCount of 0 means there is no count cap: RemainEventCount and the panel never treat
        /// such an event as fully collected.
        /// </summary>
        public int maxCount;
        public int rewardType;
        public int rewardRefID;
        public int rewardRef;
        /// <summary>
        /// Type 1 events end at endTime; for any other type, endTime is used as the cycle length in
        /// seconds.
        /// </summary>
        public int eventType;
        public int eventCycle;
        public List<NeedItem> li_NeedItem = new List<NeedItem>();

    }

    /// <summary>
    /// An item id and the quantity of it that a claim removes from the inventory.
    /// </summary>
    [System.Serializable]
    public class NeedItem
    {
        public int id;
        public int count;
    }

    [SerializeField]
    private List<EventItem> list_EventItem = new List<EventItem>();
    /// <summary>
    /// Set by Awake or by the Instance getter, whichever runs first; a later Awake overwrites it.
    /// </summary>
    private static CollectionEventManager m_Instance = null;

    public int timer;
    /// <summary>
    /// Static, so it stays set for the rest of the run once the application begins quitting.
    /// </summary>
    public static bool isQuitting = false;

/// <summary>
/// 전체 이벤트 리스트를 받아옴
/// </summary>
/// <returns></returns>
    public List<EventItem> GetEventList()
    {
        return list_EventItem;
    }

    /// <summary>
    /// 인스턴스를 얻어옴
    /// </summary>
    public static CollectionEventManager Instance
    {
        get
        {
            // With no instance yet, a new GameObject is created; AddComponent runs Awake at once,
            // which also registers it and marks it DontDestroyOnLoad.
            if (m_Instance == null)
            {
                m_Instance = new GameObject("CollectionEventManager").AddComponent<CollectionEventManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 시스템 해제 감지
    /// </summary>
    void OnApplicationQuit()
    {
        isQuitting = true;
    }

    /// <summary>
    /// 시스템 활성화시
    /// </summary>
    void Awake()
    {
        m_Instance = this;
        DontDestroyOnLoad(gameObject);    
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        SubUtill.ShowLog("CollectionEventManager 활성화");
        // Clears earlier data so the next ParseEvent starts from an empty list.
        list_EventItem.Clear();
    }

    /// <summary>
    /// 이벤트 데이터 파싱
    /// </summary>
    /// <param name="data"></param>
    public void ParseEvent(JsonArrayCollection data)
    {
        //파싱
        for (int i = 0; i < data.Count; i++) {
            JsonObjectCollection tempData = (JsonObjectCollection)data[i];
            EventItem item = new EventItem();
            item.srl = int.Parse(tempData["eventSrl"].GetValue().ToString());
            item.title = tempData["eventTitle"].GetValue().ToString();
            item.startTime = int.Parse(tempData["eventStart"].GetValue().ToString());
            item.endTime = int.Parse(tempData["eventEnd"].GetValue().ToString());
            item.maxCount = int.Parse(tempData["eventCounter"].GetValue().ToString());

            // The reward's type, refId and ref are stored as they come; the reward panels later
            // turn them into an icon and a count.
            JsonObjectCollection reward = (JsonObjectCollection)tempData["eventReward"];

            item.rewardType = int.Parse(reward["type"].GetValue().ToString());
            item.rewardRefID = int.Parse(reward["refId"].GetValue().ToString());
            item.rewardRef = int.Parse(reward["ref"].GetValue().ToString());
            
            // The required items are appended to the item's own list, so every event keeps its own
            // set.
            JsonArrayCollection needItem = (JsonArrayCollection)tempData["eventItem"];
            
            for(int j = 0; j < needItem.Count; j++) {
                JsonObjectCollection needItemData = (JsonObjectCollection) needItem[j];
                NeedItem temp = new NeedItem();
                temp.id = int.Parse(needItemData["id"].GetValue().ToString());
                temp.count = int.Parse(needItemData["cnt"].GetValue().ToString());

                item.li_NeedItem.Add(temp);
            }
            item.eventType = int.Parse(tempData["eventType"].GetValue().ToString());
            // Progress always starts at zero here; the real value arrives through
            // ParseEventCount_Json or ParseCollectionReward.
            item.currentCount = 0;
            list_EventItem.Add(item);
        }
        
    }


    /// <summary>
    /// 이벤트 갱신 데이터 파싱
    /// </summary>
    /// <param name="data"></param>
    public void ParseEventCount_Json(JsonArrayCollection data)
    {
        for(int i = 0; i < data.Count; i++)
        {
            JsonObjectCollection temp = (JsonObjectCollection)data[i];

            // Entries whose srl matches no parsed event are skipped. If srls are duplicated,
            // List.Find updates only the first match.
            int srl = int.Parse(temp["eventSrl"].GetValue().ToString());
            int count = int.Parse(temp["eventCounter"].GetValue().ToString());
            int cycle = int.Parse(temp["eventCycle"].GetValue().ToString());
            EventItem item = list_EventItem.Find(r => r.srl == srl);
            if (item != null) {
                if(item.eventType == 1) { // 모바일 전용 이벤트
                    item.currentCount = count;
                    item.eventCycle = 0;
                }else { // 경쟁 이벤트
                    // The server's cycle index is compared with the one computed locally. The
                    // count is kept only if the two agree.
                    CheckEventCycle(ref item, cycle, count);
                }
            }
            
        }
    }

    /// <summary>
    /// 리와드 수령에 성공시
    /// </summary>
    /// <param name="_srl"></param>
    /// <param name="_count"></param>
    public void ParseCollectionReward(int _srl, int _count, int _cycle)
    {
        //이벤트를 찾아서
        EventItem item = list_EventItem.Find(r => r.srl == _srl);
        // Sets the count and cycle reported by the server after a claim. A null result means the
        // srl was never parsed, and that case is logged.
        if (item != null) {
            item.currentCount = _count;
            item.eventCycle = _cycle;
            //컬렉션 아이템을 제거한뒤
            for (int i = 0; i < item.li_NeedItem.Count; i++) {
                // Only the first inventory entry with a matching id is reduced. For example, count
                // 5 minus a need of 3 leaves 2; a need of 5 leaves 0, which removes the entry.
                for(int j = 0; j < InventoryManager.GetInst().m_lItemInventory.Count; j++){
                    if(InventoryManager.GetInst().m_lItemInventory[j].m_iId == item.li_NeedItem[i].id) {
                        InventoryManager.GetInst().m_lItemInventory[j].m_iCount = InventoryManager.GetInst().m_lItemInventory[j].m_iCount - item.li_NeedItem[i].count;
                        if (InventoryManager.GetInst().m_lItemInventory[j].m_iCount <= 0) {
                            InventoryManager.GetInst().m_lItemInventory.RemoveAt(j);
                        }
                        // The break comes right after any RemoveAt, so the loop never reads a
                        // shifted index.
                        break;
                    }
                }
            }
        }else {
            Debug.LogError("Error : Srl bug");
        }
    }

    /// <summary>
    ///  카운트다운 이벤트의 개수를 반환
    /// </summary>
    /// <returns></returns>
    public int RemainEventCount()
    {
        int endedCount = 0;
        int remainTime = 0;
        for(int i = 0; i < list_EventItem.Count; i++)
        {
            // Only type 1 events can end. Events of other types cycle, so they always count as
            // remaining.
            if (list_EventItem[i].eventType == 1) {
                remainTime = list_EventItem[i].endTime - SubUtill.GetServerTime();
                // Example: maxCount 10 with currentCount 10 counts as collected; maxCount 0 never
                // does.
                bool isMaxCollect = list_EventItem[i].currentCount >= list_EventItem[i].maxCount && list_EventItem[i].maxCount != 0;
                if (remainTime <= 0 || isMaxCollect) {
                    endedCount++;
                }
            } 
        }
        // The total minus the ended events. It drives the panel's empty notice and the lobby
        // button.
        return list_EventItem.Count - endedCount;
    }

    /// <summary>
    /// 이벤트 사이클 체크
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="_eventCycle"></param>
    /// <param name="_count"></param>
    public void CheckEventCycle(ref EventItem _data, int _eventCycle, int _count)
    {
        Debug.Log("Check 사이클 : 현재 사이클 " + _eventCycle);
        // Example: startTime 1000, endTime (cycle length) 3600, server time 8500 gives elapsed
        // 7500 and cycle 7500/3600 = 2.
        int elapsedTime = SubUtill.GetServerTime() - _data.startTime;
        int eventCycle = elapsedTime / _data.endTime;
        // A matching cycle keeps the server count. A stale cycle means a new period has started,
        // so progress resets to 0.
        if (_eventCycle == eventCycle) {
            _data.currentCount = _count;
        }else {
            _data.currentCount = 0;
        }
        Debug.Log("사이클 갱신 요청 : 현재 사이클 " + eventCycle);
        // The computed cycle is always stored, whichever branch ran. The title's timer compares
        // against this value to detect the next rollover.
        _data.eventCycle = eventCycle;
    }

    /// <summary>
    /// Returns the seconds left in the current cycle. With the numbers above, 7500 % 3600 = 300
    /// seconds into the cycle, so it returns 3600 - 300 = 3300.
    /// </summary>
    public int CheckEventCycleRemain(EventItem _data)
    {
        int elapsedTime = SubUtill.GetServerTime() - _data.startTime;
        int cycleElapsedTime = elapsedTime % _data.endTime; 
        return _data.endTime - cycleElapsedTime;
    }


}
