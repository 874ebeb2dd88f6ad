/*
 * Collects a new ID and a password entered twice to register a mapped account. OkBtn runs every
 * check without stopping early. If any check fails, it clears all three fields and shows the
 * localized MAPPING_REGIST_ERROR message. If all pass, the ID and first password go to
 * MappingRegist. ClosePanel hides the panel and reopens the settings panel.
 */
using UnityEngine;
using System;

public class LobbyScene_MappingRegistPanel : MonoBehaviour
{
    public UIInput m_pIdInput;
    public UIInput m_pPw1Input;
    public UIInput m_pPw2Input;

    //패널 열기
    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
        m_pIdInput.value = string.Empty;
        m_pPw1Input.value = string.Empty;
        m_pPw2Input.value = string.Empty;

        // Placeholder texts are set only for the ID and first password fields.
        m_pIdInput.defaultText = LanguageManager.GetInst().GetText("MAPPING_REGIST_ID_INPUT", string.Empty, string.Empty, string.Empty);
        m_pPw1Input.defaultText = LanguageManager.GetInst().GetText("MAPPING_REGIST_PASSWORD_INPUT", string.Empty, string.Empty, string.Empty);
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

        //회원 가입
        bool isOkCheck = true;

        // Every rule feeds one flag, so the user sees a single generic error whichever rule
        // failed.
        if (m_pIdInput.value.Equals(string.Empty) ||
            m_pPw1Input.value.Equals(string.Empty) ||
            m_pPw2Input.value.Equals(string.Empty))
        {
            isOkCheck = false;
        }

        if (!SubUtill.MappingIdCheck(m_pIdInput.value))
        {
            isOkCheck = false;
        }

        //영문 숫자 조합 5자 이상 10자 이하
        if (m_pIdInput.value.Length > 10 || m_pIdInput.value.Length < 5)
        {
            isOkCheck = false;
        }

        if (!SubUtill.MappingPasswordCheck(m_pPw1Input.value))
        {
            isOkCheck = false;
        }

        //영문 숫자 조합 5자 이상 10자 이하
        if (m_pPw1Input.value.Length > 10 || m_pPw1Input.value.Length < 5)
        {
            isOkCheck = false;
        }

        // string.Equals is ordinal and case-sensitive, so "Abc12" and "abc12" do not match.
        if (!m_pPw1Input.value.Equals(m_pPw2Input.value))
        {
            isOkCheck = false;
        }

        if (!isOkCheck)
        {
            m_pIdInput.value = string.Empty;
            m_pPw1Input.value = string.Empty;
            m_pPw2Input.value = string.Empty;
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
            // Only the first password is sent; the second is used just for the match check.
            pLobbyScene.m_pLobbyWebRequest.MappingRegist(m_pIdInput.value, m_pPw1Input.value);
        }
    }

    /// <summary>
    /// Submit and Change only write a debug log line.
    /// </summary>
    public void Submit()
    {
        Debug.Log("Submit");
    }

    public void Change()
    {
        Debug.Log("Change");
    }
}
