// Stand-in for the NGUI widgets: each stores what the code sets. There is no art and no font:
// UILabel.width is the text's length times a fixed glyph width, MakePixelPerfect gives the sprite a
// fixed size, and grids lay out their active children in order.
using UnityEngine;

public class UIAtlas : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color m_color = Color.white;
    [SerializeField] protected int m_iWidth = 100;
    [SerializeField] protected int m_iHeight = 100;

    public Color color { get { return m_color; } set { m_color = value; } }
    public float alpha { get { return m_color.a; } set { m_color.a = value; } }
    public virtual int width { get { return m_iWidth; } set { m_iWidth = value; } }
    public int height { get { return m_iHeight; } set { m_iHeight = value; } }
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public const int GlyphWidth = 10;
    [SerializeField] string m_strText = "";

    public string text { get { return m_strText; } set { m_strText = value ?? ""; } }
    public override int width { get { return m_strText.Length * GlyphWidth; } set { } }
    public override void MakePixelPerfect() { m_iHeight = 20; }
}

public class UISprite : UIWidget
{
    public const int PixelSize = 64;
    [SerializeField, HideInInspector] UIAtlas m_pAtlas;
    [SerializeField] string m_strSpriteName = "";
    [SerializeField] float m_fFillAmount = 1f;

    public UIAtlas atlas { get { return m_pAtlas; } set { m_pAtlas = value; } }
    public string spriteName { get { return m_strSpriteName; } set { m_strSpriteName = value; } }
    public float fillAmount { get { return m_fFillAmount; } set { m_fFillAmount = Mathf.Clamp01(value); } }
    public override void MakePixelPerfect() { m_iWidth = PixelSize; m_iHeight = PixelSize; }
}

public class UIButton : MonoBehaviour
{
    [SerializeField] string m_strNormalSprite = "";
    public string normalSprite { get { return m_strNormalSprite; } set { m_strNormalSprite = value; } }
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float m_fValue;
    public float value { get { return m_fValue; } set { m_fValue = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
    [SerializeField] string m_strValue = "";
    [SerializeField] string m_strDefaultText = "";
    public string value { get { return m_strValue; } set { m_strValue = value ?? ""; } }
    public string defaultText { get { return m_strDefaultText; } set { m_strDefaultText = value; } }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;

    /// <summary>Lays the active children out in order, maxPerLine to a row (0: one row).</summary>
    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? index % maxPerLine : index;
            int y = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
            index++;
        }
    }
}

public class UITable : MonoBehaviour
{
    public float rowHeight = 100f;

    /// <summary>Lays the active children out in order, one below another.</summary>
    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, -rowHeight * index++, 0f);
    }
}

/// <summary>There is no clipping here: moving the content shows nothing.</summary>
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }

    public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

public class UIDragScrollView : MonoBehaviour
{
    [SerializeField, HideInInspector] UIScrollView m_pScrollView;
    public UIScrollView scrollView { get { return m_pScrollView; } set { m_pScrollView = value; } }
}

public static class NGUITools
{
    /// <summary>Instantiates prefab under parent (a blank placeholder for a null prefab).</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.name = prefab == null ? "New Game Object" : prefab.name;
        return go;
    }
}
