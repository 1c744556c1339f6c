/*
 * Collects one skill event name for the attacker and one for the defender, and hands both to
 * SDToolControllerPanel when the panel is hidden. Showing the panel clears both names.
 * SelectAttackerEvent or SelectDefenderEvent sets m_attacker and lists every text asset under
 * GameData/SkillEvent as a button, and the clicked button's name fills the slot that m_attacker
 * picks.
 */
using UnityEngine;

public class SDToolEventPanel : FFMonoBehaviour {
	private bool m_attacker;
	private string m_attackerEvent;
	private string m_defenderEvent;

	public UILabel m_attackerLabel;
	public UILabel m_defenderLabel;

	public UIPanel m_eventListPanel;
	public UIGrid m_eventListGrid;

	public void ShowPanel(bool show)
	{
		gameObject.SetActive(show);

		if(show){
			m_attackerEvent = string.Empty;
			m_defenderEvent = string.Empty;

			RefreshLabel();
		} else {
			// Hiding the panel always adds an event direction with the current effect slider
			// value; a slot that was never picked is passed as an empty string.
			SDToolControllerPanel.Instance.AddEventDirection(m_attackerEvent, m_defenderEvent, SDToolControllerPanel.Instance.m_effectSlider.value);
		}
	}

	public void SelectAttackerEvent()
	{
		m_attacker = true;
		m_eventListPanel.gameObject.SetActive(true);

		SetEventButton();
	}
	public void SelectDefenderEvent()
	{
		m_attacker = false;
		m_eventListPanel.gameObject.SetActive(true);

		SetEventButton();
	}

	void SetEventButton()
	{
		Object[] eventList = Resources.LoadAll("GameData/SkillEvent/");
		foreach(TextAsset currEvent in eventList) {
			GameObject eventButton = ResourceManager.Instance.ClonePrefab("ToolButton");
			eventButton.name = currEvent.name;

			for(int childIndex = 0; childIndex < eventButton.transform.childCount; ++childIndex){
				Transform child = eventButton.transform.GetChild(childIndex);
				if(child.GetComponent<UILabel>() != null) {
					UILabel label = child.GetComponent<UILabel>();
					label.text = currEvent.name;
					break;
				}
			}

			// Buttons are parented to the grid by hand, and their local scale, position and
			// rotation are reset before the grid repositions them.
			eventButton.transform.parent = m_eventListGrid.transform;
			eventButton.transform.localScale = Vector3.one;
			eventButton.transform.localPosition = Vector3.zero;
			eventButton.transform.localRotation = Quaternion.identity;

			UIEventListener eventClick = UIEventListener.Get(eventButton);
			eventClick.onClick += EventButtonClick;
		}

		m_eventListGrid.repositionNow = true;
	}

	void EventButtonClick(GameObject clickObject)
	{
		if(m_attacker) {
			m_attackerEvent = clickObject.name;
		} else {
			m_defenderEvent = clickObject.name;
		}

		RefreshLabel();

		// remove button
		for(int childIndex = 0; childIndex < m_eventListGrid.transform.childCount; ++childIndex){
			// Destroy is deferred, so childCount does not shrink inside the loop; DetachChildren
			// then clears the grid right away.
			GameObject.Destroy(m_eventListGrid.transform.GetChild(childIndex).gameObject);
		}
		m_eventListGrid.transform.DetachChildren();

		m_eventListPanel.gameObject.SetActive(false);
	}

	void RefreshLabel()
	{
		m_attackerLabel.text = string.Format("AttackerEvent : {0}", m_attackerEvent);
		m_defenderLabel.text = string.Format("DefenderEvent : {0}", m_defenderEvent);
	}
}
