/*
 * Holds the state and JSON data passed to Show until a button is pressed. OkBtn then looks up the
 * lobby's scene controller by name and, by state, either sends a LobbyWebRequest call or starts an
 * ad through AdManager, reading from the stored data the fields it needs. Show must run before
 * OkBtn, because OkBtn acts on what the latest Show stored.
 */
using ChemiJson;
using UnityEngine;

/// <summary>
/// Confirmation popup: OK closes it and runs the action of its state with the JSON data it was
/// shown with; Cancel only closes it.
/// </summary>
public class UI_OkCancel : MonoBehaviour
{
    public enum State
    {
        MissionChange,
        MarketProductConfirm,
        PrepareBuffAd,
        Customize_Cube,
        Customize_AD,
        AllRpCureOccupationPanel,
        AllRpCureOccupationCitizenListPanel,
    }

    /// <summary>
    /// Set by each Show, and read only by OkBtn.
    /// </summary>
    State m_pState;
    /// <summary>
    /// Only the AllRpCure, MarketProductConfirm, Customize_Cube and PrepareBuffAd cases read this
    /// data, so the other states may be shown with null.
    /// </summary>
    JsonObjectCollection m_pJsonData;

    public void Show(string str, State state, bool isImg, JsonObjectCollection jsonData)
    {
        this.gameObject.SetActive(true);
        m_pState = state;
        m_pJsonData = jsonData;
        this.transform.Find("Label").GetComponent<UILabel>().text = str;
        this.transform.Find("Img").gameObject.SetActive(isImg);
    }

    public void OkBtn()
    {
        // Closes before acting, so an action may open another popup.
        ClosePanel();
        // The controller is looked up by name on every press. A scene with no object named
        // SceneController makes this line throw before any state is handled.
        LobbyScene_Controller pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        switch (m_pState)
        {
            case State.MissionChange:
                // The selected mission's id is read first so that it can be passed both as the
                // mission to close and as the input to PickNextMission, and the request names both
                // the closed mission and its replacement.
                int closeId = MissionManager.GetInst().m_pSelectMissionData.m_iId;
                pLobbyScene.m_pLobbyWebRequest.MissionChange(closeId, MissionManager.GetInst().PickNextMission(closeId).m_iId);
                break;
            case State.AllRpCureOccupationPanel:
            case State.AllRpCureOccupationCitizenListPanel:
                // The gold value is turned into text and parsed back as an int, so a value with a
                // fraction, such as 10.5, makes int.Parse throw. The second argument is true only
                // when the popup was shown from the citizen list panel.
                pLobbyScene.m_pLobbyWebRequest.AllRpCure(int.Parse(m_pJsonData["gold"].GetValue().ToString()), m_pState == State.AllRpCureOccupationCitizenListPanel);
                break;
            case State.MarketProductConfirm:
                pLobbyScene.m_pLobbyWebRequest.MarketProductBuy(int.Parse(m_pJsonData["id"].GetValue().ToString()));
                break;
            case State.Customize_Cube:
                pLobbyScene.m_pLobbyWebRequest.CustomizeCharacter(LobbyWebRequest.ToArgs(m_pJsonData));
                break;
            case State.Customize_AD:
                // Customize_AD ignores the stored data and builds its own object, which carries
                // only the selected character's id.
                JsonObjectCollection character = new JsonObjectCollection();
                character.Add(new JsonNumericValue("characterSrl", pLobbyScene.m_pSelectCharacter.m_iId));
                AdManager.Instance.PlayAd(AdManager.State.Customize, character);
                break;
            case State.PrepareBuffAd:
                AdManager.Instance.PlayAd(AdManager.State.PrepareBuff, m_pJsonData);
                break;
            default:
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
        this.transform.parent.GetComponent<UI_FeedbackPanel>().m_pBlackBack.SetActive(false);
    }
}
