/*
 * Moves a stat, a value, a max value and an action event message between UI widgets and a BuffData
 * record.
 */
using UnityEngine;
using System;

public class STAccumStatByMessageBuffPanel : STBuffBasePanel {
	public UIPopupList m_statList;
	public UIInput m_maxValueInput;
	public UIInput m_valueInput;

	public UIPopupList m_eventMessageList;

	// Use this for initialization
	void Start () {
		m_statList.items.Clear();
		// Both lists are filled by counting the enum up from None while its integer value is below
		// 24 for stats and below 27 for messages, and each value is added under its formatted
		// name.
		for(StatusIndex currStat = StatusIndex.None; (int)currStat < 24; currStat = (StatusIndex)((int)currStat + 1)) {
			m_statList.items.Add(string.Format("{0}", currStat));
		}

		m_eventMessageList.items.Clear();
		for(ActionEventMessage currMessage = ActionEventMessage.None; (int)currMessage < 27; currMessage = (ActionEventMessage)((int)currMessage + 1)) {
			m_eventMessageList.items.Add(string.Format("{0}", currMessage));
		}
	}

	public override void SetData(ref BuffData currData)
	{
		// Popup values are parsed back by enum name, which matches what ShowData writes.
		currData._statIndex = (StatusIndex)Enum.Parse(typeof(StatusIndex), m_statList.value);
		// An empty input leaves the existing field unchanged; non-numeric text makes float.Parse
		// throw.
		if(m_valueInput.value != null && m_valueInput.value != string.Empty) {
			currData._value = float.Parse(m_valueInput.value);
		}
		if(m_maxValueInput.value != null && m_maxValueInput.value != string.Empty) {
			currData._maxValue = float.Parse(m_maxValueInput.value);
		}
		currData._message = (ActionEventMessage)Enum.Parse(typeof(ActionEventMessage), m_eventMessageList.value);
	}

	public override void ShowData(ref BuffData currData)
	{
		// ShowData formats each field as text, so a later SetData reads back the same values.
		m_statList.value = string.Format("{0}", currData._statIndex);
		m_valueInput.value = string.Format("{0}", currData._value);
		m_maxValueInput.value = string.Format("{0}", currData._maxValue);
		m_eventMessageList.value = string.Format("{0}", currData._message);
	}

	public override void Reset()
	{
		m_statList.value = string.Format("None");
		m_valueInput.value = string.Format("{0}", 0);
		m_maxValueInput.value = string.Format("{0}", 0);
		m_eventMessageList.value = string.Format("None");
	}
}
