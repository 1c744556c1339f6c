/*
 * One entry in the player's job list. It remembers a unit index and type, shows the type sprite,
 * and shows or hides a lock overlay depending on whether that type is enabled in playerData.
 */
using UnityEngine;

public class PlayerJobList : MonoBehaviour {

	public GameObject m_enableObject = null;
	public UISprite m_typeSprite = null;

	private UnitType m_type;
	private int m_unitIndex = 0;

	public void SetJobList(int unitIndex, UnitType type) {

		m_unitIndex = unitIndex;
		m_type = type;
		m_typeSprite.spriteName = Util.GetTypeSpriteName(type);

		// The overlay is shown only when the type is not yet enabled, so an active overlay means
		// the job is locked.
		if (UserInfo.Instance.playerData.LoadEnablePlayerType(type)) {

			m_enableObject.SetActive(false);
		}
		else {
			m_enableObject.SetActive(true);
		}

	}


	public bool IsUnitIndex(int unitIndex) {

		if (m_unitIndex != unitIndex) {
			return false;
		}

		return true;
	}


	/// <summary>
	/// Opens the new-job panel for this entry's type.
	/// </summary>
	public void ClearLock() {

		PlayerPanel.Instance.m_newJobPanel.OpenPanel(m_type);
	}

	/// <summary>
	/// Makes this unit the player's active unit and refreshes PlayerPanel, which rebuilds this
	/// list.
	/// </summary>
	public void ActiveJob() {

		UserInfo.Instance.teamData.SavePlayerUnitIndex(m_unitIndex);
        PlayerPanel.Instance.Refresh();
	}
	
}
