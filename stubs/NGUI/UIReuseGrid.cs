// Stand-in for the NGUI reuse grid add-on (UIReuseGrid, UIReuseScrollViewCell, IReuseCellData): the
// grid keeps the cell data in order and shows one cell a datum, each a child cloned from the cell
// prefab. The prefab is not written: a cell carries the component class that declares the cell
// data's class.
using System.Collections.Generic;
using UnityEngine;

public interface IReuseCellData
{
    int Index { get; }
}

public class UIReuseScrollViewCell : MonoBehaviour
{
    public virtual void UpdateData(IReuseCellData item) { }
    public virtual IReuseCellData GetCellData() { return null; }
}

public class UIReuseGrid : MonoBehaviour
{
    readonly List<IReuseCellData> m_lItems = new List<IReuseCellData>();

    public void AddItem(IReuseCellData cellData, bool isUpdate = true)
    {
        m_lItems.Add(cellData);
        if (isUpdate) UpdateAllCellData();
    }

    public void ClearItem(bool isReset)
    {
        m_lItems.Clear();
        UpdateAllCellData();
    }

    /// <summary>Makes one cell a datum (reusing the cells it has) and hands each its datum.</summary>
    public void UpdateAllCellData()
    {
        for (int i = 0; i < m_lItems.Count; i++)
        {
            System.Type cellType = m_lItems[i].GetType().DeclaringType;
            Transform cell = i < transform.childCount ? transform.GetChild(i) : null;
            if (cell == null || cell.GetComponent(cellType) == null)
            {
                GameObject prefab = (GameObject)Resources.Load("UIReuseGrid/" + cellType.Name);
                cell = NGUITools.AddChild(gameObject, prefab).transform;
                cell.SetSiblingIndex(i);
            }
            cell.gameObject.SetActive(true);
            cell.localPosition = new Vector3(0f, -100f * i, 0f);
            ((UIReuseScrollViewCell)cell.GetComponent(cellType)).UpdateData(m_lItems[i]);
        }
        for (int i = m_lItems.Count; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(false);
    }
}
