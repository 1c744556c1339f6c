/*
 * Lists the stages held by StageToolScene as buttons so one can be opened for editing. OpenPanel
 * builds a button per stage, named and labelled with its index name, and then applies the
 * StageType filter from m_typeList. A click hands that name to StageToolScene.SelectData and
 * closes the panel. ClosePanel removes the buttons, so the next OpenPanel rebuilds them from the
 * current list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageToolLoadPanel : GuiPanel
{    
    public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_typeList;   
   
    public SortedDictionary<string, StageScript> m_list = new SortedDictionary<string,StageScript>();

    public void Start()
    {
        for (StageType type = StageType.None; type < StageType.Max; type++)
        {
            m_typeList.items.Add(string.Format("{0}", type));
        }
    }

    public void OpenPanel()
    {      
        ShowPanel();
              
        // The scene's list is a SortedDictionary keyed by index name, so the buttons come out in
        // index-name order.
        foreach (var data in StageToolScene.Instance.GetStagedataList())
        {    
            GameObject newObject = ResourceManager.Instance.ClonePrefab("CustomButton");
            newObject.name = data.Value._stageIndexName;

            CustomButton button = newObject.GetComponent<CustomButton>();
            button.m_text.SetText(data.Value._stageIndexName);

            Util.AddGridChild(newObject, m_buttolList);

            UIEventListener listener = UIEventListener.Get(newObject);
            listener.onClick += UnitLoadButtonClick;
        }

        m_buttolList.repositionNow = true;

        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        m_list.Clear();
        Util.RemoveGridChild(m_buttolList);
    }

    private void UnitLoadButtonClick(GameObject clickObject)
    {
        StageToolScene.Instance.SelectData(clickObject.name);
        ClosePanel();
    }

    public void ChangeType()
    {
        // With nothing chosen, the filter is skipped and all buttons keep their state; a value
        // that is not a StageType name makes Enum.Parse throw.
        if (string.Empty == m_typeList.value)
            return;

        Util.ResetDragPanelPosition(m_dragPanel);

        StageType type = (StageType)Enum.Parse(typeof(StageType), m_typeList.value);

        // Re-shows every button before hiding the ones of another type, so switching filters never
        // leaves a match hidden; StageType.None shows them all.
        for (int i = 0; i < m_buttolList.transform.childCount; ++i)
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }

        if (StageType.None != type)
        {          
            for (int i = 0; i < m_buttolList.transform.childCount; ++i)
            {
                GameObject button = m_buttolList.transform.GetChild(i).gameObject;

                StageScript data = StageToolScene.Instance.GetToolData(button.name);
                if (null == data)
                {
                    Debug.Log(string.Format("LoadButtonname is Invalid ={0}", button.name));
                    continue;
                }

                if (data._type != type)
                {
                    button.SetActive(false);
                }
            }
        }

        m_buttolList.repositionNow = true;
    }

    private void Exit()
    {
        ClosePanel();
    }

}
