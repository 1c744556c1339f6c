/*
 * Lists quest scripts as clickable buttons, filters them by quest type and passes the chosen
 * quest's index to a callback. OpenPanel stores the callback, gathers the quests into a dictionary
 * sorted by name, clones one button per quest and names it after the quest index, then applies the
 * current type filter. A click hands that index string to the callback and closes the panel, and
 * closing clears the callback, the dictionary and the buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchiveToolQuestLoadPanel : GuiPanel
{
    public UIPanel m_dragPanel;
    public UIGrid m_buttolList;
    public UIPopupList m_typeList;
    private DelegateSelectAchiveQuest m_selectQuest;
    /// <summary>
    /// Keyed by quest name, so buttons are laid out in name order, and a later quest with a name
    /// already present is only logged.
    /// </summary>
    public SortedDictionary<string, QuestScript> m_list = new SortedDictionary<string, QuestScript>();

    public void Start()
    {
        // Depends on QuestType values running consecutively from None up to Max; each value below
        // Max becomes a filter option named after the enum.
        for (var type = QuestType.None; type < QuestType.Max; type++)
        {
            m_typeList.items.Add(string.Format("{0}", type));
        }
    }

    public void OpenPanel(DelegateSelectAchiveQuest selectITem)
    {
        ShowPanel();
        m_selectQuest = selectITem;
        using (var enumerator = ScriptManager.Instance.GetQuestScriptList().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var value = enumerator.Current.Value;
                if (m_list.ContainsKey(value._questName))
                {
                    Debug.Log(string.Format("Quest Duplicate!! Name={0}", value._questName));
                }
                else
                {
                    m_list.Add(value._questName, value);
                }
            }
        }
        using (var enumerator2 = m_list.GetEnumerator())
        {
            while (enumerator2.MoveNext())
            {
                var value2 = enumerator2.Current.Value;
                var button = ResourceManager.Instance.ClonePrefab("CustomButton");
                // The button name holds the quest index as text; ChangeType and the click handler
                // read it back from here.
                button.name = value2._questIndex.ToString();
                var component = button.GetComponent<CustomButton>();
                component.m_text.SetText(value2._questName);
                Util.AddGridChild(button, m_buttolList);
                var uIEventListener = UIEventListener.Get(button);
                uIEventListener.onClick += UnitLoadButtonClick;
            }
        }
        m_buttolList.repositionNow = true;
        ChangeType();
    }

    public override void ClosePanel()
    {
        base.ClosePanel();
        m_selectQuest = null;
        m_list.Clear();
        Util.RemoveGridChild(m_buttolList);
    }

    private void UnitLoadButtonClick(GameObject clickObject)
    {
        // Must run before ClosePanel, which sets the callback to null.
        m_selectQuest(clickObject.name);
        ClosePanel();
    }

    public void ChangeType()
    {
        if (m_typeList.value == string.Empty)
        {
            return;
        }
        if (m_typeList.value == null)
        {
            return;
        }
        Util.ResetDragPanelPosition(m_dragPanel);
        // Turns the selected option text back into the enum; QuestType.None leaves every button
        // visible.
        var questType = (QuestType)(int)Enum.Parse(typeof(QuestType), m_typeList.value);
        // All buttons are re-enabled first so that buttons hidden by an earlier filter reappear.
        for (var i = 0; i < m_buttolList.transform.childCount; i++)
        {
            m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
        }
        if (questType != QuestType.None)
        {
            for (var j = 0; j < m_buttolList.transform.childCount; j++)
            {
                var gameObject = m_buttolList.transform.GetChild(j).gameObject;
                var questScript = ScriptManager.Instance.GetQuestScript(int.Parse(gameObject.name));
                // A button whose index finds no script is logged and stays visible.
                if (questScript == null)
                {
                    Debug.Log(string.Format("LoadButtonname is Invalid ={0}", gameObject.name));
                }
                else if (questScript._type != questType)
                {
                    gameObject.SetActive(false);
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
