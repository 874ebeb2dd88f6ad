/*
 * Shows the customization panel for the selected lobby character, with tabs for hair, skin, gender
 * and a random option. Show closes the citizen info panel, remembers its state and builds the rows
 * on the first call. UpdateType switches tabs by hiding every row and reinitializing only the rows
 * that tab needs, and Hide reopens the citizen info panel in the remembered state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using ChemiProtocol;
using ChemiJson;

public class CustomizeCharacterPanel : MonoBehaviour {
    LobbyScene_Controller lobbyScene; //로비데이터
    UIScrollView scView;
    UITable table;

    LobbyScene_CitizenInfoPanel.PanelState lastCitizenPanelState;

    List < CustomizeCharacterContent > list_Content = new List<CustomizeCharacterContent> ();
    public enum Type {
        Hair,
        Skin,
        Gender,
        Random
    }

    public List<GameObject> list_Tap = new List<GameObject>();

    public void Show(LobbyScene_CitizenInfoPanel.PanelState _state, Type _type) {
        // Rows are created only once, one per hair data entry, and the other tabs reuse the first
        // few of them. The Skin tab therefore needs at least four hair entries to have enough
        // rows.
        if(lobbyScene == null) {
            lobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
            scView = transform.Find("Scroll View").GetComponent<UIScrollView>();
            table = transform.Find("Scroll View/Table").GetComponent<UITable>();
            GameObject tempPrefab = Resources.Load<GameObject>("Obj/CustomizeCharacter/CustomizeCharacterContent");
            for (int i = 0; i < CharacterManager.GetInst().m_lHairDataList.Count; i ++) {
                CustomizeCharacterContent temp = Instantiate(tempPrefab, table.transform).GetComponent<CustomizeCharacterContent>();
                list_Content.Add(temp);
            }
        }
        lastCitizenPanelState = _state;
        lobbyScene.m_pCitizenInfoPanel.GetComponent<LobbyScene_CitizenInfoPanel>().OnlyClosePanel();
        lobbyScene.m_pBlackBG.SetActive(true);
        gameObject.SetActive(true);
        UpdateType(_type);   
    }

    void UpdateType(Type _type) {
        // Tab objects are matched to the enum by position, so list_Tap must follow the order Hair,
        // Skin, Gender, Random.
        for(int i = 0; i < list_Tap.Count; i ++) {
            list_Tap[i].SetActive(i == (int)_type);
        }
        for(int i = 0; i < list_Content.Count; i ++) {
            list_Content[i].gameObject.SetActive(false);
        }
        switch (_type) {
            case Type.Hair:
                for (int i = 0; i < list_Content.Count; i ++) {
                    list_Content[i].Init(_type, CharacterManager.GetInst().m_lHairDataList[i].m_iId, lobbyScene.m_pSelectCharacter);
                }
                break;
            case Type.Skin:
                // Skin ids run 1 to 4 and gender ids 1 to 2. CustomizeCharacterContent compares
                // these values with the character's skin color and sex type.
                for(int i = 0; i < 4; i ++) {
                    list_Content[i].Init(_type, i + 1, lobbyScene.m_pSelectCharacter);

                }
                break;
            case Type.Gender:
                for(int i = 0; i < 2; i ++) {
                    list_Content[i].Init(_type, i + 1, lobbyScene.m_pSelectCharacter);
                }
                break;
            case Type.Random:
                list_Content[0].Init(_type, 0, lobbyScene.m_pSelectCharacter);
                break;
        }
        // Rows were just shown or hidden, so the scroll view is reset to its start and the table
        // laid out again.
        scView.ResetPosition();
        table.Reposition();
    }

    public void Hide() {
        gameObject.SetActive(false);
        lobbyScene.m_pBlackBG.SetActive(true);
        lobbyScene.OpenCitizenInfoPanel(lastCitizenPanelState);
    }

    public void OnClick_Hair() {
        UpdateType(Type.Hair);
    }

    public void OnClick_Skin() {
        UpdateType(Type.Skin);
    }

    public void OnClick_Gender() {
        UpdateType(Type.Gender);
    }

    public void OnClick_Random() {
        UpdateType(Type.Random);
    }
}
