/*
 * Fills the Label, Warning and Img children from Show's arguments. Its only state, Normal, gives
 * OK nothing to do beyond closing.
 */
using UnityEngine;

/// <summary>
/// Image popup with OK and Cancel; both close it and hide the parent UI_FeedbackPanel's background.
/// </summary>
public class UI_ImgOkCanel : MonoBehaviour
{
    public enum State
    {
        Normal
    }

    State m_pState = State.Normal;

    /// <summary>
    /// Child names must match exactly, because Transform.Find returns null otherwise and the label
    /// or sprite assignment throws.
    /// </summary>
    public void Show(string str, string warning, string imgName, State state)
    {
        this.gameObject.SetActive(true);
        m_pState = state;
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
                break;
        }
    }

    public void CancelBtn()
    {
        ClosePanel();
    }

    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
        // The same parent rule as the banish popup applies: without a UI_FeedbackPanel directly
        // above, closing throws after hiding the popup.
        this.transform.parent.GetComponent<UI_FeedbackPanel>().m_pBlackBack.SetActive(false);
    }
}
