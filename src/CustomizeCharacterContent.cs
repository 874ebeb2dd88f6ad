/*
 * Drives one row of the character customization list. Init resets every widget, since the same row
 * is reused across tabs, then fills it for a hair style, skin color, gender or random option; the
 * option the character already has is marked as applying instead of offering the cube button.
 * OnClick_Cube checks the player's ruby against the cost shown on the row and opens a confirmation
 * carrying the character, type and option ids, while OnClick_AD opens one with no payload.
 */
using UnityEngine;
using ChemiJson;
using ChemiProtocol;

public class CustomizeCharacterContent : MonoBehaviour {
    LobbyScene_Controller lobbyScene; //로비데이터

    UILabel lb_Name;
    UISprite sp_Img;
    UISprite sp_randomImg;
    GameObject btn_AD;
    GameObject btn_Cube;
    UILabel lb_Cost;
    GameObject applying;   //적용중
    GameObject newAlram;

    CustomizeCharacterPanel.Type type;
    int characterID;
    int selectID;
    string characterName;
    void Awake() {
        lb_Name = transform.Find("Name").GetComponent<UILabel>();
        sp_Img = transform.Find("ImgBack/Img").GetComponent<UISprite>();
        sp_randomImg = transform.Find("ImgBack/RandomImg").GetComponent<UISprite>();
        btn_AD = transform.Find("AD").gameObject;
        btn_Cube = transform.Find("Cube").gameObject;
        lb_Cost = transform.Find("Cube/Cost").GetComponent<UILabel>();
        applying = transform.Find("Applying").gameObject;
        newAlram = transform.Find("NewAlram").gameObject;
    }

    public void Init(CustomizeCharacterPanel.Type _type, int _id, CharacterManager.CharacterOwn _characterData) {
        lobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        
        gameObject.SetActive(true);
        type = _type;
        characterID = _characterData.m_iId;
        selectID = _id;
        characterName = _characterData.m_pData.m_strName;

        // Clears state left by a previous Init, including the yellow cost tint given to skin id 4.
        applying.SetActive(false);
        btn_AD.SetActive(false);
        btn_Cube.SetActive(false);
        sp_randomImg.gameObject.SetActive(false);
        sp_Img.gameObject.SetActive(false);
        newAlram.SetActive(false);
        lb_Cost.color = new Color(1, 1, 1);
        switch(_type) {
            case CustomizeCharacterPanel.Type.Hair:
                if(_characterData.m_pData.m_iHairId == _id) {
                    applying.SetActive(true);
                }
                else {
                    btn_Cube.SetActive(true);
                }
                sp_Img.gameObject.SetActive(true);
                sp_Img.spriteName = "thumbnail_hair_" + CharacterManager.GetInst().GetHairData(_id).m_strCitizenResName;
                // Style is the hair resource name read as an integer and divided by 1000, with 0
                // raised to 1. A name of 2005 gives style 2, and 0501 gives 0, shown as 1. A name
                // that is not numeric throws here.
                int style = int.Parse(CharacterManager.GetInst().GetHairData(_id).m_strCitizenResName) / 1000;
                if(style == 0) {
                    style = 1;
                }
                lb_Name.text = string.Format("[ {0} {1} - {2} ]", LanguageManager.GetInst().GetText("STYLE", "", "", ""), CharacterManager.GetInst().GetHairData(_id).sortIndex,
                    style);
                // The cost label doubles as the price source: OnClick_Cube parses it back with
                // int.Parse, so these constant values must be integer strings.
                lb_Cost.text = GlobalManager.GetInst().GetConstValue("CUSTOMIZE_PRICE_HAIR");
                break;
            case CustomizeCharacterPanel.Type.Skin:
                if(_characterData.m_pData.m_iSkinColorId == _id) {
                    applying.SetActive(true);
                }
                else {
                    btn_Cube.SetActive(true);
                }
                sp_Img.gameObject.SetActive(true);
                sp_Img.spriteName = PublicFunction.GetCharacterSkinName(_id, _characterData.m_pData.m_iSexType, DefineManager.CharacterPosType.NPC);
                lb_Name.text = string.Format("[ {0} {1} ]", LanguageManager.GetInst().GetText("SKIN", "", "", ""), _id);
                // Skin id 4 gets the new badge, its own price constant and a yellow cost label.
                if(_id == 4) {
                    newAlram.SetActive(true);
                    lb_Cost.text = GlobalManager.GetInst().GetConstValue("CUSTOMIZE_PRICE_NEW_SKIN");
                    lb_Cost.color = new Color(1, 1, 0);
                }
                else {
                    lb_Cost.text = GlobalManager.GetInst().GetConstValue("CUSTOMIZE_PRICE_SKIN");
                }
                break;
            case CustomizeCharacterPanel.Type.Gender:
                if(_characterData.m_pData.m_iSexType == _id) {
                    applying.SetActive(true);
                }
                else {
                    btn_Cube.SetActive(true);
                }
                sp_Img.gameObject.SetActive(true);
                sp_Img.spriteName = "thumbnail_gender_" + _id;
                lb_Name.text = string.Format("[ {0} {1} ]", LanguageManager.GetInst().GetText("GENDER", "", "", ""), _id);
                lb_Cost.text = GlobalManager.GetInst().GetConstValue("CUSTOMIZE_PRICE_GENDER");
                break;
            case CustomizeCharacterPanel.Type.Random:
                // Random rows offer only the advertisement button. lb_Cost keeps its previous
                // text, but the cube button stays hidden, so that text is not parsed.
                btn_AD.SetActive(true);
                sp_randomImg.gameObject.SetActive(true);
                lb_Name.text = string.Format("[ {0} ]", LanguageManager.GetInst().GetText("STYLE_RANDOM", "", "", ""));
                break;
        }
        
    }

    public void OnClick_Cube() {
        // The price is read from the label set in Init, so the check matches the price the row
        // shows. A price equal to the ruby balance passes.
        int rubyCost = int.Parse(lb_Cost.text);
        if(PlayerManager.GetInst().GetRuby() < rubyCost) {
            lobbyScene.OpenOkPanel(LanguageManager.GetInst().GetText("LACK_RUBY", "", "", ""), UI_Ok.State.Normal);
            return;
        }
        JsonObjectCollection data = new JsonObjectCollection();
        // The payload sends the owned character's m_iId as characterSrl and the Type enum as its
        // integer (Hair 0, Skin 1, Gender 2). It is handed to OpenOkCancelPanel with the
        // Customize_Cube state.
        data.Add(new JsonNumericValue("characterSrl", characterID));
        data.Add(new JsonNumericValue("type", (int)type));
        data.Add(new JsonNumericValue("id", selectID));
        // The upper-cased type name is the text key, so Type.Skin looks up SKIN, the same key used
        // for the row name.
        string tempType = LanguageManager.GetInst().GetText(type.ToString().ToUpper(), "", "", "");
        lobbyScene.OpenOkCancelPanel(LanguageManager.GetInst().GetText("CUSTOMIZE_CUBE", lb_Cost.text, characterName, tempType), UI_OkCancel.State.Customize_Cube, false, data);
    }

    public void OnClick_AD() {
        lobbyScene.OpenOkCancelPanel(LanguageManager.GetInst().GetText("CUSTOMIZE_AD", "", "", "") + LanguageManager.GetInst().GetText("CUSTOMIZE_AD_DESC", "", "", ""), UI_OkCancel.State.Customize_AD, false, null);
    }
}
