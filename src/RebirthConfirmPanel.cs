/*
 * Last confirmation before a rebirth. It warns when the unit still has any equipment, and on OK it
 * tells RebirthPanel to perform the rebirth.
 */
using UnityEngine;

public class RebirthConfirmPanel : GuiPanel {

	private int m_unitIndex = 0;

	public CustomLabel m_runeWarningLabel = null;




	public void OpenPanel(int unitIndex) {
		ShowPanel();

		m_unitIndex = unitIndex;

		m_runeWarningLabel.SetActive(false);

		EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(m_unitIndex);
		
		// The warning shows if at least one equip slot is non-null. If every slot is empty it
		// stays hidden.
		for (int i = 0 ; i < equipData._equipData.Length; i ++) {
			if (equipData._equipData[i] == null)
				continue;
			
			m_runeWarningLabel.SetActive(true);
		}



	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();

		m_unitIndex = 0;
	}

	/// <summary>
	/// RebirthOK runs before this panel closes, while m_unitIndex is still set.
	/// </summary>
	public void RebirthConfirmOK() {


		RebirthPanel.Instance.RebirthOK();

		ClosePanel();
	}

	public void RebirthConfirmCancel() {

		ClosePanel();
	}

}
