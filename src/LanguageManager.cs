using System.Collections.Generic;
using ChemiJson;

/// <summary>
/// Texts of every language, by key. The base language picks the table GetText reads.
/// </summary>
public class LanguageManager
{
    /// <summary>The languages the language panel offers, each a column of the Language table.</summary>
    public static readonly string[] LANGUAGES = { "Korean", "English", "German", "Turkish", "Portuguese", "Spanish", "Russian",
        "French", "ChineseSimplified", "ChineseTraditional", "Thai", "Indonesian", "Vietnamese" };

    public Dictionary<string, string> m_dKorean;
    public Dictionary<string, Dictionary<string, string>> m_dLanguageTables;

    /// <summary>Kept for the whole run, so a reloaded scene shows the chosen language.</summary>
    private string m_strBaseLanguage = "Korean";

    private static LanguageManager m_pInst;

    public LanguageManager()
    {
        m_dLanguageTables = new Dictionary<string, Dictionary<string, string>>();
        for (int i = 0; i < LANGUAGES.Length; i++)
            m_dLanguageTables.Add(LANGUAGES[i], new Dictionary<string, string>());
        m_dKorean = m_dLanguageTables["Korean"];
    }

    public static LanguageManager GetInst()
    {
        if (m_pInst == null)
            m_pInst = new LanguageManager();
        return m_pInst;
    }

    public void Destroy()
    {
        m_pInst = null;
    }

    /// <summary>
    /// Each row holds a key and one column a language; a missing column leaves that
    /// language without the key.
    /// </summary>
    public void ParseLanguageData(JsonArrayCollection rows)
    {
        for (int i = 0; i < rows.Count; i++)
        {
            JsonObjectCollection row = (JsonObjectCollection)rows[i];
            string key = row["key"].GetValue().ToString();
            for (int j = 0; j < LANGUAGES.Length; j++)
            {
                JsonObject text = row[LANGUAGES[j]];
                if (text != null)
                    m_dLanguageTables[LANGUAGES[j]][key] = text.GetValue().ToString();
            }
        }
    }

    public void SetBaseLanguage(string language)
    {
        m_strBaseLanguage = language;
    }

    /// <summary>
    /// The text of key in the base language with {0}, {1} and {2} replaced by the values given. A
    /// key the base language lacks comes in English; one that English lacks too comes back as the key.
    /// </summary>
    public string GetText(string key, params object[] values)
    {
        string text;
        if (!m_dLanguageTables[m_strBaseLanguage].TryGetValue(key, out text) && !m_dLanguageTables["English"].TryGetValue(key, out text))
            return key;
        for (int i = 0; i < values.Length && i < 3; i++)
            text = text.Replace("{" + i + "}", values[i].ToString());
        return text;
    }
}
