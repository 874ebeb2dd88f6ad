using UnityEngine;

/// <summary>
/// Message popup; closing it also hides the shared background on the parent UI_FeedbackPanel.
/// </summary>
public class UI_Ok : MonoBehaviour
{
    public enum State
    {
        Normal
    }

    State m_pState = State.Normal;

    public void Show(string str, State state)
    {
        this.gameObject.SetActive(true);
        m_pState = state;
        this.transform.Find("Label").GetComponent<UILabel>().text = str;
    }

    public void OkBtn()
    {
        ClosePanel();
        switch (m_pState)
        {
            case State.Normal:
                break;
        }
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
        this.transform.parent.GetComponent<UI_FeedbackPanel>().m_pBlackBack.SetActive(false);
    }
}
