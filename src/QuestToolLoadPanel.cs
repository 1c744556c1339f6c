/*
 * Lists the quests held by QuestToolScene as buttons sorted by quest name and filterable by quest
 * type. A click loads that quest into the scene by its index name. OpenPanel builds the list and
 * buttons and applies the current filter, and ClosePanel empties both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestToolLoadPanel : GuiPanel
{
    // Member Field!!
    public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_typeList;
    public SortedDictionary<string, QuestScript> m_list = new SortedDictionary<string, QuestScript>();

    // Member Method!!
    public void Start()
    {
        // The type popup gets every QuestType name from None up to, but not including, Max.
        for (QuestType i = QuestType.None; i < QuestType.Max; ++i)
        {
            m_typeList.items.Add(string.Format("{0}", i));
        }
    }

    public void OpenPanel()
    {
        ShowPanel();

        foreach (KeyValuePair<string, QuestScript> pair in QuestToolScene.Instance.GetDataList())
        {
            QuestScript questScript = pair.Value;
            // Quests sharing a name are kept apart by appending the data list key.
            string listKey = questScript._questName;
            if (m_list.ContainsKey(listKey))
            {
                // For example, when two quests are named Intro, the one met later under data key B
                // is stored as IntroB, so both get a button.
                listKey += pair.Key;
            }
            m_list.Add(listKey, questScript);
        }

        foreach (KeyValuePair<string, QuestScript> pair in m_list)
        {
            QuestScript questScript = pair.Value;
            GameObject loadButtonObject = ResourceManager.Instance.ClonePrefab("CustomButton");
            // The object name is the quest index name, used on click and for the type lookup in
            // ChangeType.
            loadButtonObject.name = questScript._questIndexName;

            CustomButton loadButton = loadButtonObject.GetComponent<CustomButton>();
            loadButton.m_text.SetText(questScript._questName);

            Util.AddGridChild(loadButtonObject, m_buttolList);

            UIEventListener listner = UIEventListener.Get(loadButtonObject);
            listner.onClick += this.UnitLoadButtonClick;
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

    void UnitLoadButtonClick(GameObject clickObject)
    {
        // The scene loads the quest by index name, then the panel clears itself.
        QuestToolScene.Instance.SelectData(clickObject.name);

        ClosePanel();
    }

    public void ChangeType()
    {
        // An empty choice leaves the buttons as they are.
        if (m_typeList.value == string.Empty)
        {
            return;
        }

        Util.ResetDragPanelPosition(m_dragPanel);
        
        QuestType questType = (QuestType)Enum.Parse(typeof(QuestType), m_typeList.value);
        // All buttons are shown first, then those of another type are hidden. QuestType.None shows
        // all, and a name the scene cannot resolve is logged and left visible.
        for (int i = 0; i < m_buttolList.transform.childCount; ++i)
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }

        if (questType != QuestType.None)
        {
            for (int i = 0; i < m_buttolList.transform.childCount; ++i)
            {
                GameObject loadButtonObject = m_buttolList.transform.GetChild(i).gameObject;

                QuestScript questScript = QuestToolScene.Instance.GetToolData(loadButtonObject.name);
                if (questScript == null)
                {
                    Debug.Log(string.Format("LoadButtonname is Invalid ={0}", loadButtonObject.name));
                    continue;
                }
                else if (questScript._type != questType)
                {
                    loadButtonObject.SetActive(false);
                    continue;
                }
            }
        }

        m_buttolList.repositionNow = true;
    }

	// Interface!!
	void Exit()
	{
		ClosePanel();
	}
}
