/*
 * Fills one daily reward entry with day-based texts, the reward count and an icon chosen by reward
 * type, then sets its check mark. A reward claimed today gets an animated check, while other
 * entries show the check only for days up to the player's last claimed day.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 일일 보상 컨텐츠
/// </summary>
public class LobbyScene_DailyRewardContent : MonoBehaviour
{
    public void Init(RewardManager.DailyRewardData data, bool isTodayGet)
    {
        // 타입에 따른 보상 이미지 설정
        transform.Find("RewardImg").GetComponent<UISprite>().spriteName = "lobby_content_profilebox_etc";
        // The day number fills the first placeholder of the title text, and the explanation key is
        // built per day, e.g. day 3 reads DAILY_REWARD_EXPLAIN_3.
        transform.Find("Title").GetComponent<UILabel>().text = "[ " + LanguageManager.GetInst().GetText("DAILY_REWARD_TITLE", data.m_iDay.ToString(), string.Empty, string.Empty) + " ]";
        transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("DAILY_REWARD_EXPLAIN_" + data.m_iDay, string.Empty, string.Empty, string.Empty);
        transform.Find("Day").GetComponent<UILabel>().text = "DAY" + data.m_iDay;
        transform.Find("RewardImg/Count").GetComponent<UILabel>().text = data.m_iRef.ToString();

        // 보상 타입에 따른 아이콘 변경
        switch(data.m_eType)
        {
            case RewardManager.Type.Gold:
                transform.Find("RewardImg/Img").GetComponent<UISprite>().spriteName = "lobby_icon_gold";
                break;
            case RewardManager.Type.Ruby:
                transform.Find("RewardImg/Img").GetComponent<UISprite>().spriteName = "lobby_icon_ruby";
                break;
            case RewardManager.Type.Package:
                transform.Find("RewardImg/Img").GetComponent<UISprite>().spriteName = "lobby_icon_packagebox";
                break;
            case RewardManager.Type.Gacha:
                transform.Find("RewardImg/Img").GetComponent<UISprite>().spriteName = "lobby_icon_randombox";
                break;
        }
        // Resizes the icon to the native size of the sprite just chosen.
        transform.Find("RewardImg").Find("Img").GetComponent<UISprite>().MakePixelPerfect();

        if (isTodayGet == true)
        {
            // 오늘 보상 수령 시

            // 수령 아이콘 활성화
            GameObject checker = transform.Find("Checker").gameObject;
            checker.SetActive(true);
            checker.GetComponent<UISprite>().alpha = 0f;
            // Starts transparent at double size so the sequence below can shrink it to 1 and fade
            // it in together over 1.5 seconds.
            checker.transform.localScale = new Vector3(2f, 2f, 1f);
            Sequence seq = DOTween.Sequence();
            float alpha = 0f;
            seq.Append(checker.transform.DOScale(1f, 1.5f));
            // The tween animates a local variable, so the setter copies each value onto the
            // sprite's alpha.
            seq.Join(DOTween.To(() => { return alpha; }, x => { alpha = x; checker.GetComponent<UISprite>().alpha = alpha; }, 1f, 1.5f));
            seq.AppendCallback(() =>
            {
                // The sequence kills itself once both tweens have finished.
                seq.Kill();
            });
            seq.Play();
        }
        else
        {
            // E.g. with last claimed day 3, entries for days 1 to 3 show the check and day 4
            // onward hide it.
            if (PlayerManager.GetInst().m_iLastDailyRewardDay >= data.m_iDay)
            {
                // 마지막으로 받은 일수보다 같거나 작을 때

                // 지난 보상 수령 아이콘 활성화
                transform.Find("Checker").gameObject.SetActive(true);
            }
            else
            {
                // 마지막으로 받은 일수보다 클 때

                // 지난 보상 수령 아이콘 비활성화
                transform.Find("Checker").gameObject.SetActive(false);
            }
        }
    }
}
