/*
 * Flag button whose sprite is named after its numeric id; clicking it passes that id as the nation
 * code to the lobby's web request.
 */
using UnityEngine;

public class LobbyScene_FlagContent : MonoBehaviour
{
    [HideInInspector]
    public int m_iId;

    public void Init(int id)
    {
        m_iId = id;
        GetComponent<UISprite>().spriteName = m_iId.ToString();
    }

    public void OnClick()
    {
        LobbyScene_Controller sceneController = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        sceneController.m_pLobbyWebRequest.SetNationCode(m_iId);
    }
}
