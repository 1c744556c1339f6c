using UnityEngine;

/// <summary>
/// One enhance slot of the unit in EnhancePanel: the equipped rune with its statuses, or an empty
/// slot that opens the rune list to equip one.
/// </summary>
public class EnhanceList : MonoBehaviour
{
	int m_arrayIndex;

	public EnhanceRuneIcon m_runeIcon;
	public EnhanceRuneStatusGrid m_runeStatus;
	public CustomButton m_equipButton;
	public CustomButton m_deleteButton;

	public void SetInfo(int arrayIndex, EnhanceRuneSaveData runeData)
	{
		m_arrayIndex = arrayIndex;

		// An empty slot holds null in EquipData.
		if (runeData == null)
		{
			m_runeIcon.Reset();
			m_runeStatus.SetActive(false);
			m_equipButton.SetActive(true);
			m_deleteButton.SetActive(false);
			return;
		}

		m_runeIcon.SetIcon(runeData, null);
		m_runeStatus.SetActive(true);
		m_runeStatus.SetEnhanceStatus(runeData);
		m_equipButton.SetActive(false);
		m_deleteButton.SetActive(true);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void EnhanceEquipEnter()
	{
		EnhancePanel.Instance.m_equipPanel.OpenPanel(m_arrayIndex);
	}

	public void EnhanceDeleteEnter()
	{
		EnhancePanel.Instance.m_deleteConfirmPanel.OpenPanel(m_arrayIndex);
	}
}
