using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change with a short fade: waits out the fade, loads the scene, waits out the fade in, then goes away.
/// </summary>
public class AutoFade : MonoBehaviour
{
    private const float FADE_TIME = 0.3f;

    private static AutoFade m_Instance = null;

    public static bool Fading
    {
        get { return m_Instance != null; }
    }

    public static void LoadLevel(string sceneName)
    {
        if (Fading)
            return;
        m_Instance = new GameObject("AutoFade").AddComponent<AutoFade>();
        DontDestroyOnLoad(m_Instance.gameObject);
        m_Instance.StartCoroutine(m_Instance.Fade(sceneName));
    }

    IEnumerator Fade(string sceneName)
    {
        for (float t = 0f; t < FADE_TIME; t += Time.deltaTime)
            yield return null;
        SceneManager.LoadScene(sceneName);
        yield return null;
        for (float t = 0f; t < FADE_TIME; t += Time.deltaTime)
            yield return null;
        m_Instance = null;
        Destroy(gameObject);
    }
}
