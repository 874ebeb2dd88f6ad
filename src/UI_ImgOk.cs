/*
 * Shows a one-button dialog with a message, a warning and a sprite, and remembers a state for the
 * OK handler. OkBtn closes the dialog first, then switches on that state; Normal, the only value,
 * does nothing more.
 */
using UnityEngine;

public class UI_ImgOk : MonoBehaviour {

    public enum State
    {
        Normal
    }

    State m_pState = State.Normal;

    public void Show(string str, string warning,string imgName,  State state)
    {
        this.gameObject.SetActive(true);

        m_pState = state;

        // Children are looked up by name on each call, and a missing child makes Find return null
        // and throw.
        this.transform.Find("Label").GetComponent<UILabel>().text = str;
        this.transform.Find("Warning").GetComponent<UILabel>().text = warning;
        this.transform.Find("Img").GetComponent<UISprite>().spriteName = imgName;
    }

    public void OkBtn()
    {
        ClosePanel();
        switch (m_pState)
        {
            case State.Normal:
                {
                    break;
                }
        }
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
        // Expects the parent to hold UI_FeedbackPanel; it hides the shared backdrop but leaves the
        // host active.
        this.transform.parent.GetComponent<UI_FeedbackPanel>().m_pBlackBack.SetActive(false);
    }
}
