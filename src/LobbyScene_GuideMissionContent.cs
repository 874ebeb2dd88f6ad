/*
 * Fills one lobby guide-mission entry with its title, a spawned guide image, the reward icon and
 * amount, and a state overlay chosen by comparing this step's id with the player's current guide
 * step. Init must run before GetReward, because GetReward sends this entry's stored step id
 * through the scene controller's web request object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyScene_GuideMissionContent : MonoBehaviour
{
    GuideManager.GuideStepData m_pGuideStepData;

    public LobbyScene_GuideMissionContent()
    { 
    }

    public void Init(GuideManager.GuideStepData guideMission)
    {
        m_pGuideStepData = guideMission;

        // 제목
        transform.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("GUIDE_MISSION_TITLE_" + m_pGuideStepData.m_iId);

        // The prefab is looked up as "Guide_" plus the step id (id 3 gives "Guide_3"), parented
        // under this entry and placed 30 units down.
        GameObject guideImage = Instantiate(ResourcesManager.GetInst().GetUIResources("Guide_" + m_pGuideStepData.m_iId), this.transform) as GameObject;
        guideImage.transform.localPosition = new Vector3(0, -30, 0);

        // 리워드 타입 표시(골드, 루비)
        if (m_pGuideStepData.m_iRewardType == (int)RewardManager.Type.Gold)
            transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_gold";
        else if (m_pGuideStepData.m_iRewardType == (int)RewardManager.Type.Ruby)
            transform.Find("Sprite").GetComponent<UISprite>().spriteName = "lobby_icon_ruby";

        transform.Find("RewardValue").GetComponent<UILabel>().text = m_pGuideStepData.m_iRewardValue.ToString();

        // Reset to button shown and overlay hidden, so a reused entry does not keep an earlier
        // state; the branches below only override these.
        transform.Find("RewardBtn").gameObject.SetActive(true);
        transform.Find("LockBack").gameObject.SetActive(false);

        if (m_pGuideStepData.m_iId == PlayerManager.GetInst().m_iGuideStep)
        {
            // On the current step, the button stays hidden until the player has cleared it.
            if(!PlayerManager.GetInst().m_isGuideClear)
            {
                transform.Find("RewardBtn").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.Find("LockBack").gameObject.SetActive(true);

            // Earlier steps get the complete overlay and later steps the locked one.
            if (m_pGuideStepData.m_iId < PlayerManager.GetInst().m_iGuideStep)
            {
                transform.Find("LockBack").GetComponent<UISprite>().spriteName = "mission_black_complete";
                transform.Find("LockBack/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("COMPLETE");
            }
            else if (m_pGuideStepData.m_iId > PlayerManager.GetInst().m_iGuideStep)
            {
                transform.Find("LockBack").GetComponent<UISprite>().spriteName = "mission_black_lock";
                transform.Find("LockBack/Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("NEXT_GUIDE_MISSION");
            }

        }

    }

    public void GetReward()
    {
        // Without a cleared flag nothing is sent; the id passed is this entry's, not the player's
        // current step.
        if(PlayerManager.GetInst().m_isGuideClear)
        {
            LobbyScene_Controller pController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();


            pController.m_pLobbyWebRequest.GetGuideMissionReward(m_pGuideStepData.m_iId);
        }       
    }


}
