/*
 * Shows and edits one quest's basic settings. ShowData copies the quest's index, names, type and
 * three flags into labels, a type popup and toggles, and SetData writes the type and flags back.
 */
using UnityEngine;
using System;

public class QuestToolQuestInfo : FFMonoBehaviour
{
	// Member Field!!
	public CustomLabel m_indexLabel;
	public CustomLabel m_indexNameLabel;
	public CustomLabel m_nameLabel;
	public UIPopupList m_questTypeList;
	public UIToggle m_startQuestToggle;
	public UIToggle m_enableReplayToggle;
	public UIToggle m_directProcess;

	// Member Method!!
    void Start()
    {
        m_questTypeList.items.Clear();
        
        for (QuestType i = QuestType.None; i < QuestType.Max; ++i)
        {
            m_questTypeList.items.Add(string.Format("{0}", i));
        }
    }

	public void SetData(ref QuestScript currData)
	{
        // Only the type and toggles are written back; the labels are display-only. Enum.Parse
        // throws if the popup text is not a QuestType name.
        currData._type = (QuestType)Enum.Parse(typeof(QuestType), m_questTypeList.value);
        currData._startQuest = m_startQuestToggle.value;
        currData._enableReplay = m_enableReplayToggle.value;
        currData._directProcess = m_directProcess.value;
	}

	public void ShowData(ref QuestScript data)
	{
		m_indexLabel.SetTextArgument("인덱스 : {0}", data._questIndex);
		m_indexNameLabel.SetTextArgument("인덱스이름 : {0}", data._questIndexName);
		m_nameLabel.SetTextArgument("이름 : {0}", data._questName);

        // The type is shown by its enum name, the same text Start put into the popup.
        m_questTypeList.value = string.Format("{0}", data._type);
        m_startQuestToggle.value = data._startQuest;
        m_enableReplayToggle.value = data._enableReplay;
        m_directProcess.value = data._directProcess;
	}

    public void Reset()
    {
        m_indexLabel.SetTextArgument("인덱스 :");
        m_indexNameLabel.SetTextArgument("인덱스이름 :");
        m_nameLabel.SetTextArgument("이름 :");

        // Defaults for a new quest: type None, replay allowed, not a start quest, no direct
        // process.
        m_questTypeList.value = "None";
        m_enableReplayToggle.value = true;
        m_startQuestToggle.value = false;
        m_directProcess.value = false;
    }
}
