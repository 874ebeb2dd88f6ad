/*
 * Lets the player pick a display language from the lobby. OpenPanel shows the panel with only the
 * global language grid active. Each language button passes a language name to LanguageManager and
 * reloads the lobby scene. ClosePanel hides the panel and the dark backdrop and reopens the
 * settings panel. OpenPanel caches the scene controller that ClosePanel uses, so it must run
 * first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyScene_LanguagePanel : MonoBehaviour
{
    /// <summary>
    /// Found by name in OpenPanel and used by ClosePanel; it stays null until OpenPanel has run at
    /// least once.
    /// </summary>
    private LobbyScene_Controller m_pLobbyScene;

    public void OpenPanel()
    {
        this.m_pLobbyScene = GameObject.Find("SceneController").GetComponent<LobbyScene_Controller>();
        this.gameObject.SetActive(true);
        // The Korean grid always ends hidden; the global grid is turned off and back on, so it
        // ends active and its components go through a disable and enable pass.
        this.transform.Find("KoreaLanguageGrid").gameObject.SetActive(false);
        this.transform.Find("GlobalLanguageGrid").gameObject.SetActive(false);
        this.transform.Find("GlobalLanguageGrid").gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        // Hides the shared black backdrop before handing control back to the settings panel.
        this.m_pLobbyScene.m_pBlackBG.SetActive(false);
        this.gameObject.SetActive(false);
        this.m_pLobbyScene.OpenSettingPanel();
    }

    private void GoToLobbyScene()
    {
        // Clears the player's lobby random-event check flag before the lobby scene is loaded
        // again.
        PlayerManager.GetInst().m_isLobbySceneRandomEventCheck = false;
        AutoFade.LoadLevel("LobbyScene");
    }

    public void KoreanBtn()
    {
        // Every button follows this pattern: pass its own language name string to SetBaseLanguage,
        // then leave through GoToLobbyScene.
        LanguageManager.GetInst().SetBaseLanguage("Korean");
        GoToLobbyScene();
    }
    public void EnglishBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("English");
        GoToLobbyScene();
    }
    public void GermanBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("German");
        GoToLobbyScene();
    }
    public void TurkishBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("Turkish");
        GoToLobbyScene();
    }
    public void PortugueseBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("Portuguese");
        GoToLobbyScene();
    }
    public void SpanishBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("Spanish");
        GoToLobbyScene();
    }
    public void RussianBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("Russian");
        GoToLobbyScene();
    }
    public void FrenchBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("French");
        GoToLobbyScene();
    }
    public void ChineseSimplifiedBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("ChineseSimplified");
        GoToLobbyScene();
    }
    public void ChineseTraditionalBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("ChineseTraditional");
        GoToLobbyScene();
    }
    public void ThaiBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("Thai");
        GoToLobbyScene();
    }
    public void IndonesianBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("Indonesian");
        GoToLobbyScene();
    }
    public void VietnameseBtn()
    {
        LanguageManager.GetInst().SetBaseLanguage("Vietnamese");
        GoToLobbyScene();
    }
}
