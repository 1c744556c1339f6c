/*
 * Lists the current event dungeons as rows in a grid and ticks their countdowns each second. When
 * a row's dungeon has ended, the whole list is rebuilt from refreshed dungeon data.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventDungeonPanel : FFMonoBehaviour 
{
	public UIGrid			m_listGrid;

	public override void UpdateOneSecond()
	{
		for(int i = 0; i < m_listGrid.transform.childCount; ++i)
		{
			EventDungeonInfoList dungeon = m_listGrid.transform.GetChild(i).GetComponent<EventDungeonInfoList>();
			if(dungeon.IsEndDungeon())
			{
				Refresh();
				// The loop stops after a rebuild because the grid's children have just been
				// replaced.
				break;
			}
			else
			{
				dungeon.UpdateOneSecond();
			}
		}
	}

	public void ShowPanel(bool show)
	{
		if(show)
		{
			Refresh();
		}
	}

	public void Refresh()
	{
		// Old rows are removed before the data refresh so that no stale row stays.
		Util.RemoveGridChild(m_listGrid);
		UserInfo.Instance.dungeonData.RefreshEventDungeonData();
		List<int> indexList = UserInfo.Instance.dungeonData.GetEventDungeonList();
		// Rows are added in reverse order of the index list.
		for(int i = indexList.Count - 1; i >= 0; --i)
		{
			EventDungeonSaveData saveData = UserInfo.Instance.dungeonData.LoadEventDungeonData(indexList[i]);
			GameObject Icon = ResourceManager.Instance.ClonePrefab("EventDungeonInfoList");
			EventDungeonInfoList Item = Icon.GetComponent<EventDungeonInfoList>();
			Item.SetDungenInfo(saveData);
			Util.AddGridChild(Icon, m_listGrid);
		}

		m_listGrid.repositionNow = true;
	}
}
