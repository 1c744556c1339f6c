/*
 * Main view of the player panel. It shows the active unit's type and a grid of job entries for the
 * other units in teamData's player list. Refresh binds each entry to a unit, hides the entry for
 * the unit in use and re-lays out the grid. LockPanel hides the button grid while a sub-panel is
 * open, and Refresh shows it again.
 */
using UnityEngine;
using System.Collections.Generic;



public class PlayerMainPanel : GuiPanel {

	public UISprite m_activePlayerUnitTypeSprite = null;






	public UIGrid m_jobList = null;
	private List<Transform> m_jobTransformList = null;
	public UIGrid m_buttonGrid = null;




	public void OpenPanel() {
		ShowPanel();

		Refresh();

	}

	public override void ClosePanel ()
	{
		base.ClosePanel ();
	}

	public void LockPanel() {

		m_buttonGrid.gameObject.SetActive(false);
	}

	public void Refresh() {

		// The child list is fetched once and cached. Entries are matched to playerList by
		// position, so the grid needs at least as many children as playerList has units.
		if (m_jobTransformList == null) {
			m_jobTransformList = m_jobList.GetChildList();
		}

		List<int> playerList = UserInfo.Instance.teamData.m_playerList;
	
		for (int i = 0 ; i < playerList.Count; i ++) {
			UnitScript us = ScriptManager.Instance.GetUnitScript(playerList[i]);
			PlayerJobList pjl = m_jobTransformList[i].GetComponent<PlayerJobList>();

			pjl.SetJobList(playerList[i], us._unitType);
		}

		UnitSaveData saveData = UserInfo.Instance.teamData.GetPlayerUnitSaveData();
		UnitScript script = ScriptManager.Instance.GetUnitScript(saveData.unitIndex);

		m_activePlayerUnitTypeSprite.spriteName = Util.GetTypeSpriteName(script._unitType);


       
       

		// Hides the entry whose unit is the active one, so only switchable jobs appear.
		for (int i = 0 ; i < m_jobTransformList.Count; i ++) {

			PlayerJobList pjl = m_jobTransformList[i].GetComponent<PlayerJobList>();

			if (pjl.IsUnitIndex(saveData.unitIndex)) {
				pjl.gameObject.SetActive(false);

			}
			else {
				pjl.gameObject.SetActive(true);
			}
		}




        // Asks the grid to reposition after entries were shown or hidden.
        m_jobList.repositionNow = true;

        m_buttonGrid.gameObject.SetActive(true);
	}


}
