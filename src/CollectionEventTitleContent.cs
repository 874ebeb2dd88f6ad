using UnityEngine;
using DG.Tweening;

/// <summary>
/// Title row for an event group, showing the time left in the event or in the current cycle,
/// updated once a second.
/// </summary>
public class CollectionEventTitleContent : MonoBehaviour
{
    private CollectionEventPanel parent;
    private UILabel lb_Title;
    private UILabel lb_RemainTimeValue;
    private UILabel lb_RemainTime;
    public string title;
    public int endTime;
    private CollectionEventManager.EventItem data;
    void Awake()
    {
        lb_Title = transform.Find("Label_Title").GetComponent<UILabel>();
        lb_RemainTime = transform.Find("Label_RemainTime").GetComponent<UILabel>();
        lb_RemainTimeValue = transform.Find("Label_RemainTimeValue").GetComponent<UILabel>();
        // The timer starts in Awake, before Init sets data; the first tick happens on the next
        // frame, after Init has run from the same spawn call.
        InvokeRepeating("UpdateTimer", 0f, 1f);
    }

    /// <summary>
    /// 초기화
    /// </summary>
    /// <param name="_parent"></param>
    /// <param name="_data"></param>
    public void Init(CollectionEventPanel _parent, CollectionEventManager.EventItem _data)
    {
        parent = _parent;
        title = _data.title;
        endTime = _data.endTime;
        data = _data;
        lb_Title.text = LanguageManager.GetInst().GetText(title);

        if(data.eventType == 1) {
            lb_RemainTime.text = LanguageManager.GetInst().GetText("REMAIN_TIME");
        }else {
            lb_RemainTime.text = LanguageManager.GetInst().GetText("MARKET_RENEW_TIME");
        }
        
    }

    /// <summary>
    /// 시간 갱신
    /// </summary>
    void UpdateTimer()
    {

        if(data.eventType == 1) {// 모바일 전용 이벤트
            if (endTime > SubUtill.GetServerTime()) {
                lb_RemainTimeValue.text = SubUtill.GetStringTimeBySecond(endTime - SubUtill.GetServerTime());
            } else {
                // Once an event has ended the panel refreshes every second, and that refresh hides
                // the event's rows.
                parent.Refersh();
            }
        }else {//경쟁 컬렉션 이벤트
            int cycleRemain = CollectionEventManager.Instance.CheckEventCycleRemain(data);
            lb_RemainTimeValue.text = SubUtill.GetStringTimeBySecond(cycleRemain);
            
            // A new cycle has begun once the cycle index passes the one held, even when no tick
            // lands on the boundary second itself; that triggers the cycle reset.
            if((SubUtill.GetServerTime() - data.startTime) / endTime != data.eventCycle) {
                CollectionEventManager.Instance.CheckEventCycle(ref data, data.eventCycle, data.currentCount);
                parent.Refersh();
            }
        }
    }
}
