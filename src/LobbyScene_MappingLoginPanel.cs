/*
 * Collects an ID and password to look up an existing mapped account. OkBtn sends both to the
 * lobby's MappingGet web request when neither is empty. Otherwise it clears both fields and shows
 * the localized MAPPING_REGIST_ERROR message.
 */
using UnityEngine;
using System;

public class LobbyScene_MappingLoginPanel : MonoBehaviour
{
    public UIInput m_pIdInput;
    public UIInput m_pPwInput;

    //패널 열기
    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
        // Both fields start blank each time the panel opens.
        m_pIdInput.value = string.Empty;
        m_pPwInput.value = string.Empty;
    }

    //패널 닫기
    public void ClosePanel()
    {
        LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();

        this.gameObject.SetActive(false);
        pLobbyScene.OpenSettingPanel();
    }

    public void OkBtn()
    {
        LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        bool isOkCheck = true;

        // Only emptiness is checked here, with no format or length rule; e.g. "a" and "1" pass
        // through.
        if (m_pIdInput.value.Equals(string.Empty) ||
            m_pPwInput.value.Equals(string.Empty))
        {
            isOkCheck = false;
        }

        if (!isOkCheck)
        {
            m_pIdInput.value = string.Empty;
            m_pPwInput.value = string.Empty;
            pLobbyScene.OpenOkPanel(
                LanguageManager.GetInst().GetText(
                    "MAPPING_REGIST_ERROR",
                    string.Empty,
                    string.Empty,
                    string.Empty
                ), UI_Ok.State.Normal);
        }
        else
        {
            // The values are sent exactly as typed, and the fields are left filled.
            pLobbyScene.m_pLobbyWebRequest.MappingGet(m_pIdInput.value, m_pPwInput.value);
        }
    }
}
