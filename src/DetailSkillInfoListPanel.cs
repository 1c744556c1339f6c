using UnityEngine;

public class DetailSkillInfoListPanel : GuiPanel
{
	public UIGrid m_list;
	public UIPanel m_dragPanel;
	public DetailSkillInfoPanel m_detailSkillInfoPanel;

	public void DetailSkillPanelExit()
	{
		ClosePanel();
	}

	public void OpenPanel(Unit owner)
	{
		ShowPanel();

		if (owner == null)
		{
			return;
		}

		Util.ResetDragPanelPosition(m_dragPanel);

		// Covers slots from Start up to but not including Max. Empty slots get no row,
		// and a null owner leaves the panel empty.
		for (SkillSlotIndex i = SkillSlotIndex.Start; i < SkillSlotIndex.Max; ++i)
		{
		  SkillInfo info = owner.unitStatus.GetSkillInfoBySlotIndex(i);

		  if (info == null)
		  {
			continue;
		  }

		  GameObject obj = ResourceManager.Instance.ClonePrefab("DetailSkillList");

		  DetailSkillList list = obj.GetComponent<DetailSkillList>();
		  list.SetSkillList(info.GetSkillScript()._skillIndex, info.GetSkillLevel());

		  Util.AddGridChild(obj, m_list);
		}

		m_list.repositionNow = true;
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		// Rows are removed on close so reopening doesn't stack new rows on the old ones.
		Util.RemoveGridChild(m_list);
	}
}
