/*
 * At startup, puts the localized text for the inspector-set key into this object's TextMesh. It
 * matches the UILabel version except for the target component.
 */
using UnityEngine;

public class UI_Langauge_TextMesh : MonoBehaviour {

    public string m_strLanguageKey;

    // Use this for initialization
    void Start()
    {

        // An empty key does nothing; a null key throws when Equals is called on it.
        if (!m_strLanguageKey.Equals(string.Empty))
        {
            if (LanguageManager.GetInst().m_dKorean.ContainsKey(m_strLanguageKey))
            {
                if (this.GetComponent<TextMesh>() != null)
                {
                    this.GetComponent<TextMesh>().text = LanguageManager.GetInst().GetText(m_strLanguageKey);
                }
            }
            else
            {
                Debug.LogWarningFormat("없는 언어 파일 : {0}  오브젝트 : {1} ", m_strLanguageKey, this.gameObject.name);
            }
        }
    }
}
