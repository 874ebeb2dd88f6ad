/*
 * At startup, puts the localized text for the inspector-set key into this object's UILabel. The
 * key is checked against m_dKorean, and a warning is logged when it is missing.
 */
using UnityEngine;

public class UI_Langauge : MonoBehaviour {

    public string m_strLanguageKey;

	// Use this for initialization
	void Start () {

        // An empty key skips everything with no warning; a null key throws here.
        if (!m_strLanguageKey.Equals(string.Empty))
        {
            if (LanguageManager.GetInst().m_dKorean.ContainsKey(m_strLanguageKey))
            {
                if (this.GetComponent<UILabel>() != null)
                {
                    this.GetComponent<UILabel>().text = LanguageManager.GetInst().GetText(m_strLanguageKey);
                }
            }
            else
            {
                Debug.LogWarningFormat("없는 언어 파일 : {0}  오브젝트 : {1} ", m_strLanguageKey, this.gameObject.name);
            }
        }     
	}
}
