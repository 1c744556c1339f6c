/*
 * Lists the skill books in the inventory that a given unit could learn, one row per distinct
 * skill, for a chosen skill slot. OpenPanel filters the books and adds rows to the grid;
 * ClosePanel removes them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillLearnPanel : GuiPanel 
{
	public UIPanel		m_dragPanel;
	public UIGrid		m_buySkillLIstGrid;

	
	public void OpenPanel(int unitIndex, SkillSlotIndex slotIndex)
	{
		ShowPanel();
		Util.ResetDragPanelPosition(m_dragPanel);
		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
		SkillType unitSkillType = Util.ChangeFromUnitTypeToSkillType(unitScript._unitType);
		List<int> learnedSkillInfo = new List<int>();

		List<int> myBookInfo = UserInfo.Instance.invenData.GetInvenListInfoByItemType(ItemType.SkillBook);

		// With no skill books, the panel stays open with an empty list.
		if(myBookInfo == null) return;

		for(int i = 0; i < myBookInfo.Count; i++)
		{
			InvenSaveData invenData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(myBookInfo[i]);
			
			ItemScript itemScript = ScriptManager.Instance.GetItemScript(invenData.itemIndex);

			if(itemScript == null)
			{
				Debug.Log(string.Format("ItemScript is null! Index={0}",invenData.itemIndex));
				continue;
			}
			
			SkillScript skillScript = ScriptManager.Instance.GetSkillScript(itemScript._skillIndex);

			if(skillScript._enableLearn == false)
			{
				continue;
			}

			// Keeps only skills of the common type or of the type matching the unit's type.
			if(skillScript._skillType != SkillType.CommonSkill &&
			   skillScript._skillType != unitSkillType)
			{
				continue;
			}

			// learnedSkillInfo holds the skills already listed in this call, so several books for
			// one skill give only one row.
			if(learnedSkillInfo.Contains(skillScript._skillIndex) == true)
			{
				continue;
			}

			learnedSkillInfo.Add(skillScript._skillIndex);
			
			GameObject buyObject = ResourceManager.Instance.ClonePrefab("LearnSkillList");
			SkillLearnList skillList = buyObject.GetComponent<SkillLearnList>();
			skillList.SetInfo(unitIndex, skillScript, slotIndex, invenData.num);
			
			// A skill the unit cannot learn now is still listed, but is marked as already learned.
			if(UserInfo.Instance.teamData.IsEnableLearnSkill(unitIndex,itemScript._skillIndex) == false)
			{
				skillList.AlreadyLearnSkill();
			}
			
			Util.AddGridChild(buyObject, m_buySkillLIstGrid);
		}

		learnedSkillInfo.Clear();
		learnedSkillInfo = null;
		
		m_buySkillLIstGrid.repositionNow = true;
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		Util.RemoveGridChild(m_buySkillLIstGrid);
	}
	public void SkillLearnPanelExit()
	{
		ClosePanel();
	}
}
