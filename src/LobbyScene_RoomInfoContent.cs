/*
 * Shows one line of room information: Init sets the checkbox background and writes a localized
 * caption chosen by Type, followed by " : " and the value.
 */
using UnityEngine;

public class LobbyScene_RoomInfoContent : MonoBehaviour {
    /// <summary>
    /// Each value maps to its own text key: PLUS_POPULATION, SLOT, PLUS_HAPPINESS, OUTPUT and
    /// GATE_HP.
    /// </summary>
    public enum Type
    {
        Population, Slot, Happiness, Output, Hp
    }

    public void Init(Type type, int value)
    {
        // All five cases set the same lobby_checkbox sprite and differ only in the caption; e.g.
        // Type.Slot with 3 writes the SLOT text followed by " : 3".
        switch (type)
        {
            case Type.Population:
                transform.GetComponent<UISprite>().spriteName = "lobby_checkbox";
                transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("PLUS_POPULATION") + " : " + value;
                break;
            case Type.Slot:
                transform.GetComponent<UISprite>().spriteName = "lobby_checkbox";
                transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("SLOT") + " : " + value;
                break;
            case Type.Happiness:
                transform.GetComponent<UISprite>().spriteName = "lobby_checkbox";
                transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("PLUS_HAPPINESS") + " : " + value;
                break;
            case Type.Output:
                transform.GetComponent<UISprite>().spriteName = "lobby_checkbox";
                transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("OUTPUT") + " : " + value;
                break;
            case Type.Hp:
                transform.GetComponent<UISprite>().spriteName = "lobby_checkbox";
                transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetInst().GetText("GATE_HP") + " : " + value;
                break;
        }
    }
}
