/*
 * Drives settings features in the lobby: language choice, nation flag, and account registration
 * and login. Components are added to objects made under the setting panel and their buttons
 * called. Results are then read from labels, the OK dialog and the server requests in
 * Lobby.Output. Choosing a language and signing in both reload the lobby, so those tests run the
 * engine for a second and find the old objects destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Settings: language, nation flag and account link.</summary>
public class SettingTests
{

    /// <summary>
    /// Makes a label bound to a language key and steps the engine once so the text is applied
    /// before it is read.
    /// </summary>
    static UILabel KeyedLabel(string key)
    {
        GameObject go = Engine.FindOrMake("SceneController/m_pSettingPanel/Title" + key);
        go.AddComponent<UI_Langauge>().m_strLanguageKey = key;
        Engine.Step();
        return go.GetComponent<UILabel>();
    }

    [Fact]
    public void ALanguageIsKeptOverTheLobbysReloadAndLabelsFollowIt()
    {
        Lobby.Start();
        Lobby.Controller.OpenSettingPanel();
        Assert.True(Lobby.Controller.m_pSettingPanel.activeSelf && Lobby.Controller.m_pBlackBG.activeSelf);
        LobbyScene_LanguagePanel panel = Engine.FindOrMake("SceneController/m_pSettingPanel/LanguagePanel").AddComponent<LobbyScene_LanguagePanel>();
        // Only the global language grid is shown.
        panel.OpenPanel();
        Assert.False(panel.transform.Find("KoreaLanguageGrid").gameObject.activeSelf);
        Assert.True(panel.transform.Find("GlobalLanguageGrid").gameObject.activeSelf);
        Assert.Equal("설정", KeyedLabel("SETTING").text);

        // Unity's == null on the kept object turns true once reloading the lobby has destroyed it.
        GameObject before = Lobby.Controller.gameObject;
        panel.EnglishBtn();
        Engine.Run(1f);
        Assert.True(before == null);                                      // the lobby was loaded again
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Lobby.Controller.OpenSettingPanel();
        Assert.Equal("Settings", KeyedLabel("SETTING").text);
        Assert.NotNull(Lobby.Controller.m_pLobbyRandomAdBoxObj);           // a new lobby load: the step check ran again

        // TextMesh labels follow the same keys; a missing key leaves the text empty and logs the
        // key.
        TextMesh mesh = Engine.FindOrMake("SceneController/Mesh").AddComponent<TextMesh>();
        mesh.gameObject.AddComponent<UI_Langauge_TextMesh>().m_strLanguageKey = "LANGUAGE";
        UILabel missing = KeyedLabel("NO_SUCH_KEY");
        Assert.Equal("Language", mesh.text);
        Assert.Equal("", missing.text);
        Assert.Contains("없는 언어 파일 : NO_SUCH_KEY", Lobby.Output.ToString());

        LanguageManager.GetInst().SetBaseLanguage("German");                // no German texts: English ones
        Assert.Equal("Settings", KeyedLabel("SETTING").text);
    }

    [Fact]
    public void AFlagSendsItsNationCode()
    {
        Lobby.Start();
        LobbyScene_FlagContent flag = Engine.FindOrMake("SceneController/Flags/Flag82").AddComponent<LobbyScene_FlagContent>();
        // The flag's sprite is named after its nation code, and clicking sends that code.
        flag.Init(82);
        Assert.Equal("82", flag.GetComponent<UISprite>().spriteName);
        flag.OnClick();
        Engine.Step();
        Assert.Contains("server: user/nation {\"nationCode\":82}", Lobby.Output.ToString());
    }

    [Fact]
    public void RegistrationChecksEachRuleAtItsBounds()
    {
        Lobby.Start();
        LobbyScene_MappingRegistPanel regist = Engine.FindOrMake("SceneController/m_pSettingPanel/Regist").AddComponent<LobbyScene_MappingRegistPanel>();
        // Opening clears leftover input and sets the placeholder text.
        regist.m_pIdInput.value = "left";
        regist.OpenPanel();
        Assert.Equal("", regist.m_pIdInput.value);
        Assert.Equal("아이디 입력", regist.m_pIdInput.defaultText);

        string[][] refused =
        {
            new[] { "abcd", "pass1", "pass1" },          // id of 4
            new[] { "abcdefghijk", "pass1", "pass1" },   // id of 11
            new[] { "abc_e", "pass1", "pass1" },         // not letters and digits
            new[] { "abcde", "pa s1", "pa s1" },
            new[] { "abcde", "pass", "pass" },           // password of 4
            new[] { "abcde", "pass1", "Pass1" },         // confirmation differs
            new[] { "abcde", "", "" },
        };
        // Every refused case shows the same rule message and clears all three fields, so each case
        // starts blank and none reaches the server.
        foreach (string[] fields in refused)
        {
            regist.m_pIdInput.value = fields[0];
            regist.m_pPw1Input.value = fields[1];
            regist.m_pPw2Input.value = fields[2];
            regist.OkBtn();
            Assert.Equal("아이디와 비밀번호는 영문과 숫자 5~10자입니다", Lobby.OkText());
            Assert.Equal("", regist.m_pIdInput.value + regist.m_pPw1Input.value + regist.m_pPw2Input.value);
        }
        Engine.Step();
        Assert.DoesNotContain("account/regist", Lobby.Output.ToString());

        // The upper bound is inclusive: a 10-character id passes, and registration confirms with a
        // message.
        regist.m_pIdInput.value = "abcdefghij";                         // 10 is allowed
        regist.m_pPw1Input.value = regist.m_pPw2Input.value = "Pass1";
        regist.OkBtn();
        Engine.Step();
        Assert.Contains("server: account/regist {\"id\":\"abcdefghij\",\"password\":\"Pass1\"}", Lobby.Output.ToString());
        Assert.Equal("계정이 연동되었습니다", Lobby.OkText());
    }

    [Fact]
    public void ALinkedAccountSignsInAndAWrongOneIsRefused()
    {
        Lobby.Start(save =>
        {
            save["account"]["id"] = "abcde";
            save["account"]["password"] = "pass1";
        });
        LobbyScene_MappingLoginPanel login = Engine.FindOrMake("SceneController/m_pSettingPanel/Login").AddComponent<LobbyScene_MappingLoginPanel>();
        login.OpenPanel();
        login.m_pIdInput.value = "abcde";
        login.OkBtn();                                                    // no password
        Assert.Equal("아이디와 비밀번호는 영문과 숫자 5~10자입니다", Lobby.OkText());

        // A wrong password goes to the server, whose refusal shows as server error 4.
        login.m_pIdInput.value = "abcde";
        login.m_pPwInput.value = "wrong1";
        login.OkBtn();
        Engine.Step();
        Assert.Equal("서버 오류 (4)", Lobby.OkText());

        // A correct sign-in takes the server's save, here with 4242 gold, and reloads the lobby.
        Lobby.Server.Save["player"]["gold"] = 4242;
        login.m_pIdInput.value = "abcde";
        login.m_pPwInput.value = "pass1";
        login.OkBtn();
        Engine.Run(1f);
        Assert.Equal(4242, PlayerManager.GetInst().GetGold());
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.True(login == null);                                       // the lobby was loaded again
    }
}
