/*
 * Edits one stat index and its value. Start lists the StatusIndex names, SetData parses the
 * selection and number into BuffData, and ShowData and Reset write them back.
 */
using UnityEngine;

public class STAddStatBuffPanel : STBuffBasePanel
{
    public UIPopupList m_statList;
    public UIInput m_valueInput;

    void Start()
    {
        m_statList.items.Clear();
        for (StatusIndex index = StatusIndex.None; index < StatusIndex.Max; ++index)
            m_statList.items.Add(string.Format("{0}", index));                
    }

    /// <summary>
    /// A blank value input leaves _value unchanged, while text such as "abc" makes float.Parse
    /// throw.
    /// </summary>
    public override void SetData(ref BuffData currData)
    {
        currData._statIndex = (StatusIndex)System.Enum.Parse(typeof(StatusIndex), m_statList.value);
        if (!(m_valueInput.value == null || m_valueInput.value == string.Empty))
            currData._value = float.Parse(m_valueInput.value);
    }

    public override void ShowData(ref BuffData currData)
    {
        m_statList.value = string.Format("{0}", currData._statIndex);
        m_valueInput.value = string.Format("{0}", currData._value);
    }

    public override void Reset()
    {
        m_statList.value = string.Format("{0}", StatusIndex.None);
        m_valueInput.value = string.Format("{0}", 0);
    }
}
