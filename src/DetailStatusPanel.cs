/*
 * Shows a unit's stats in a grid, with one row for each StatusIndex from MaxHealthPoint up to Max.
 * Awake builds the rows once and registers each row's label under the stat's name. Both OpenPanel
 * overloads then fill in those rows. One works from a unit index, taking level and grade from the
 * saved team data or else from the unit script's starting values; the other reads a live unit's
 * status.
 */
using UnityEngine;

public class DetailStatusPanel : GuiPanel
{
	public UIGrid m_statGrid;
	public UIPanel m_dragPanel;

	public override void Awake()
	{
		base.Awake();

		for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; ++i)
		{
			GameObject grid = ResourceManager.Instance.ClonePrefab("DetailStatList");
            DetailStatList list = grid.GetComponent<DetailStatList>();
			list.m_statLabel.m_labelIndex = i.ToString();

			UIControllManager.Instance.AddLabel(list.m_statLabel);
			Util.AddGridChild(grid, m_statGrid);
		}

		m_statGrid.repositionNow = true;
	}

	public void OpenPanel(int unitIndex)
	{
		ShowPanel();

		Util.ResetDragPanelPosition(m_dragPanel);

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);

		int level = unitScript._startLevel;
		int grade = unitScript._startGrade;

		// Saved level and grade replace the starting values only when the team data holds this
		// unit.
		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);
		if (unitSaveData != null)
		{
			level = unitSaveData.level;
			grade = unitSaveData.grade;
		}

		UnitStatus status = Util.CalcStatus(null, TeamIndex.PLAYER, unitIndex, level, grade);
        
		for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; ++i)
		{
			// The row for stat i is child (int)i - 1, so MaxHealthPoint must be 1 and the rows
			// must stay in the order Awake made them; MaxHealthPoint then maps to child 0.
			GameObject gridObj = m_statGrid.transform.GetChild((int)i - 1).gameObject;

			if (gridObj == null)
			{
				continue;
			}
			DetailStatList list = gridObj.GetComponent<DetailStatList>();
			list.SetStat(i, status.GetStatusValue(i), status.GetLevel());
		}
	}

	public void OpenPanel(Unit unit)
	{
		ShowPanel();

		Util.ResetDragPanelPosition(m_dragPanel);
		
		for (StatusIndex i = StatusIndex.MaxHealthPoint; i < StatusIndex.Max; ++i)
		{
			GameObject gridObj = m_statGrid.transform.GetChild((int)i - 1).gameObject;

			if (gridObj == null)
			{
				continue;
			}
			DetailStatList list = gridObj.GetComponent<DetailStatList>();
			list.SetStat(i, unit.unitStatus.GetStatusValue(i), unit.unitStatus.GetLevel());
		}
		
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	public void ExitDetailStatusPanel()
	{
		ClosePanel();
	}
}
