/*
 * Confirms banishing waiting characters. Show stores a state and fills two labels. OK closes the
 * popup and then asks the lobby's web request to banish by grade, and Cancel only closes it.
 */
using ChemiJson;
using UnityEngine;

/// <summary>
/// Banish confirmation with two texts; OK closes it and runs its state's action with its data.
/// </summary>
public class UI_BanishOkCancel : MonoBehaviour
{
    public enum State
    {
        CitizenAllRemove,
        MutationAllRemove,
    }

    State m_pState;
    JsonObjectCollection m_pJsonData;

    public void Show(string str1, string str2, State state, JsonObjectCollection jsonData)
    {
        this.gameObject.SetActive(true);
        m_pState = state;
        m_pJsonData = jsonData;
        this.transform.Find("Label1").GetComponent<UILabel>().text = str1;
        this.transform.Find("Label2").GetComponent<UILabel>().text = str2;
    }

    public void OkBtn()
    {
        // Closing comes first, so the popup and its background are hidden even if the request
        // below throws.
        ClosePanel();
        // Needs an object named SceneController carrying LobbyScene_Controller. GameObject.Find
        // gives null when none is active, so this works only in the lobby.
        LobbyWebRequest pWebRequest = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>().m_pLobbyWebRequest;
        switch (m_pState)
        {
            case State.CitizenAllRemove:
                pWebRequest.BanishWaitCharacter(CharacterData.eGrade.CITIZEN);
                break;
            case State.MutationAllRemove:
                pWebRequest.BanishWaitCharacter(CharacterData.eGrade.MUTATION);
                break;
        }
    }

    public void CancelBtn()
    {
        ClosePanel();
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
        // The popup must be a direct child of a UI_FeedbackPanel, or GetComponent returns null and
        // this line throws.
        this.transform.parent.GetComponent<UI_FeedbackPanel>().m_pBlackBack.SetActive(false);
    }
}
