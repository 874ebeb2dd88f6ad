/*
 * List entry for one guide: Init stores the guide data and shows its localized title, and
 * OpenGuide hides the guide list before opening the guide panel with that data.
 */
using UnityEngine;

/// <summary>
/// 가이드 리스트 컨텐츠
/// </summary>
public class LobbyScene_GuideListContent : MonoBehaviour
{
    private GuideManager.GuideData m_pGuideData;

    /// <summary>
    /// 초기화
    /// 가이드 데이터 초기화
    /// </summary>
    public void Init(GuideManager.GuideData data)
    {
        m_pGuideData = data;
        // The title key is built from the guide id, e.g. id 5 reads GUIDE_TITLE_5.
        transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("GUIDE_TITLE_" + m_pGuideData.m_iId, string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// 가이드 내용 연결
    /// </summary>
    public void OpenGuide()
    {
        LobbyScene_Controller sceneController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        sceneController.m_pGuideListPanel.SetActive(false);
        sceneController.OpenGuidePanel(m_pGuideData, LobbyScene_GuidePanel.PanelState.GuideList);
    }
}
