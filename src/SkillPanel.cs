/*
 * Shows one unit's skills in two tabs and lets the player strengthen, remove or learn the skill in
 * a chosen slot. SetBelongSkill and SetSelectSkill rebuild their grid of SkillList rows from the
 * unit's save data. Clicking a row stores it in m_selectButton and calls Refresh, which fills the
 * detail area and works out the strengthen cost. The confirm panels opened from here call back
 * into SkillStrengthenOK, SkillRemoveOK or SkillLearnComplete, and each of these relies on
 * m_selectButton still pointing to the clicked row.
 */
using UnityEngine;
using System;

public class SkillPanel : GuiPanel 
{
	private static SkillPanel			instance;

	int									m_selectUnitIndex;
	/// <summary>
	/// The row last clicked; the remove, strengthen and learn callbacks all act on it.
	/// </summary>
	SkillList							m_selectButton;

	[Header("Strengthne")]
	public GameObject					m_strengthenObject;
	public DetailSkillInfo				m_strengthenDetailInfo;
	public GameObject					m_strengthenUIObject;
	public ItemIcon						m_goldIcon;
	public ItemIcon						m_skillStoneIcon;
	public CustomButton					m_strengthenButton;
	public CustomButton					m_removeButton;

	[Header("BelongSkillList")]
	public GameObject					m_belongSkillObject;
	public UIGrid						m_belongSkillListGrid;
	[Header("SelectSkillList")]
	public GameObject					m_selectSkillObject;
	public UIGrid						m_selectSkillListGrid;
	

	[Header("Common")]
	public CustomButton					m_belongSkillButton;
	public CustomButton					m_selectSkillButton;
	
	DelegateSkillExit					m_skillExit;
	DelegateSkillStrengthen				m_skillStrengthen;

	public static SkillPanel Instance
	{
		get{return instance;}
	}

	public override void Awake()
	{
		base.Awake();

		if(instance != null)
		{
			return;
		}
		instance = this;

		// Created once here so the strengthen confirm panel can call SkillStrengthenOK; it is only
		// set when this panel becomes the shared instance.
		m_skillStrengthen = new DelegateSkillStrengthen(SkillStrengthenOK);
	}

	public void OpenPanel(DelegateSkillExit skillExit, int selectUnitIndex)
	{
		ShowPanel();
		m_skillExit = skillExit;

		m_selectUnitIndex = selectUnitIndex;
		SetBelongSkill();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
		m_skillExit = null;

		Util.RemoveGridChild(m_belongSkillListGrid);
		Util.RemoveGridChild(m_selectSkillListGrid);
	}

	public void SetBelongSkill()
	{
		m_belongSkillButton.SetEnable(false);
		m_selectSkillButton.SetEnable(true);
		m_strengthenObject.gameObject.SetActive(false);

		//갖고있는 스킬
		m_selectSkillObject.gameObject.SetActive(false);
		m_belongSkillObject.gameObject.SetActive(true);

		Util.RemoveGridChild(m_belongSkillListGrid);

		UnitSaveData unitSaveData =  UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);

		// The owned tab covers slots Start through 10 and skips empty ones, so
		// GetBelongSkillButton finds only filled slots.
		for(SkillSlotIndex skillSlotIndex = SkillSlotIndex.Start; (int)skillSlotIndex <= 10; skillSlotIndex++)
		{
			if(unitSaveData.skillListInfo[(int)skillSlotIndex] == null)
				continue;

			GameObject skillListObject = ResourceManager.Instance.ClonePrefab("SkillList");
			SkillList skillList = skillListObject.GetComponent<SkillList>();

			int skillIndex = 0;
			SkillSaveData skillInfo = unitSaveData.skillListInfo[(int)skillSlotIndex];
			if(skillInfo != null)
				skillIndex = skillInfo._skillIndex;
			skillList.SetInfo(ButtonGroupIndex.BelongSkill, skillSlotIndex, skillIndex);
			
			Util.AddGridChild(skillListObject,m_belongSkillListGrid);
		}

		m_belongSkillListGrid.repositionNow = true;
	}

	public void SetSelectSkill()
	{
		m_belongSkillButton.SetEnable(true);
		m_selectSkillButton.SetEnable(false);
		m_strengthenObject.gameObject.SetActive(false);


		//선택해놓은 스킬
		m_belongSkillObject.gameObject.SetActive(false);
		m_selectSkillObject.gameObject.SetActive(true);
		
		Util.RemoveGridChild(m_selectSkillListGrid);
		
		UnitSaveData unitSaveData =  UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
		
		// Picked slots start at index 11. Every slot up to selectSkillNum gets a row, with skill
		// index 0 when empty, so ClickActiveNotHave can reach it.
		for(int slotIndex = 0; slotIndex < unitSaveData.selectSkillNum; slotIndex++)
		{
			GameObject skillListObject = ResourceManager.Instance.ClonePrefab("SkillList");
			SkillList skillList = skillListObject.GetComponent<SkillList>();

			int skillIndex = 0;
			SkillSaveData skillInfo = unitSaveData.skillListInfo[11 + slotIndex];
			if(skillInfo != null)
				skillIndex = skillInfo._skillIndex;
			skillList.SetInfo(ButtonGroupIndex.SelectSkill, (SkillSlotIndex)(11 + slotIndex), skillIndex);

			Util.AddGridChild(skillListObject,m_selectSkillListGrid);
		}
		
		m_selectSkillListGrid.repositionNow = true;
	}

	public void Refresh(SkillList skillList)
	{
		if(m_selectButton != null)
		{
			m_selectButton.Refresh();
		}

		// Skill index 0 means the slot is empty, so the detail area is hidden.
		if(skillList.skillIndex == 0)
		{
			m_strengthenObject.gameObject.SetActive(false);
		}
		else
		{
			m_strengthenObject.gameObject.SetActive(true);

			UnitSaveData unitSaveData =  UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_selectUnitIndex);
			// The slot's save data is read again from UserInfo, so a row with a nonzero skill
			// index needs a matching filled slot.
			SkillSaveData skillSaveData = unitSaveData.skillListInfo[(int)skillList.GetSlotIndex()];
			
			int skillLevel = skillSaveData._level;
			SkillScript skillScript = ScriptManager.Instance.GetSkillScript(skillSaveData._skillIndex);
			m_strengthenDetailInfo.SetSkillInfo(skillSaveData._skillIndex, skillLevel);

			// Removing is offered only for rows outside the owned group.
			if(m_selectButton != null && m_selectButton.GetGroupIndex() != ButtonGroupIndex.BelongSkill)
			{
				m_removeButton.SetActive(true);
			}
			else
			{
				m_removeButton.SetActive(false);
			}
			// Strengthening is offered while the level is below the number of level entries in the
			// skill script.
			if(skillLevel < skillScript._skillLevelData.Length)
			{
				m_goldIcon.SetActive(true);
				m_skillStoneIcon.SetActive(true);
				m_strengthenButton.SetActive(true);

				int gold = 0;
				int stone = 0;

				// Base costs depend on the unit's maxGrade; any other value leaves both at 0, so
				// the shown cost is 0.
				if(unitSaveData.maxGrade == 3)
				{
					gold = 2500;
					stone = 3;
				}
				else if(unitSaveData.maxGrade == 4)
				{
					gold = 5000;
					stone = 5;
				}
				else if(unitSaveData.maxGrade == 5)
				{
					gold = 10000;
					stone = 10;
				}


				// Gold doubles with each level while stones grow linearly: at maxGrade 4 and level
				// 2 the cost is 5000 * 2^2 = 20000 gold and 5 * 2 = 10 stones.
				m_goldIcon.SetIcon(UserInfo.Instance.invenData.m_goldIndex, gold * (int)Math.Pow(2,(double)skillLevel), null);
				m_skillStoneIcon.SetIcon(UserInfo.Instance.invenData.m_skillStoneIndex, stone * (skillLevel), null);


				bool enableGold = true;
				bool enableStone = true;
				
				// The amounts just set on the icons are compared with what the player holds; both
				// must be enough for the button to be enabled.
				if(UserInfo.Instance.invenData.gold < m_goldIcon._itemNum)
				{
					enableGold = false;
					m_goldIcon.LackAsset(true);
				}
				if(UserInfo.Instance.invenData.skillStone < m_skillStoneIcon._itemNum)
				{
					enableStone = false;
					m_skillStoneIcon.LackAsset(true);
				}
				
				if(enableGold == true && enableStone == true)
				{
					m_strengthenButton.SetEnable(true);
				}
				else
				{
					m_strengthenButton.SetEnable(false);
				}

			}
			else
			{
				m_goldIcon.SetActive(false);
				m_skillStoneIcon.SetActive(false);
				m_strengthenButton.SetActive(false);
			}
		}

		TownScene.Instance.m_infoPanel.SetCharacter(m_selectUnitIndex);
	}

	public void ClickBelongSkillList(SkillSlotIndex slotIndex)
	{
		if(m_selectButton != null)
		{
			m_selectButton.ShowSelect(false);
		}

		// The previous row is unselected first, so only one row shows as selected.
		m_selectButton = GetBelongSkillButton(slotIndex);
		m_selectButton.ShowSelect(true);

		Refresh(m_selectButton);
	}

	public void ClickSelectSkillList(SkillSlotIndex slotIndex)
	{
		if(m_selectButton != null)
		{
			m_selectButton.ShowSelect(false);
		}
		
		m_selectButton = GetSelectSkillButton(slotIndex);
		m_selectButton.ShowSelect(true);

		Refresh(m_selectButton);
	}

	public void ClickActiveNotHave(SkillSlotIndex slotIndex)
	{
		if(m_selectButton != null)
		{
			m_selectButton.ShowSelect(false);
		}

		m_selectButton = GetSelectSkillButton(slotIndex);
		m_selectButton.ShowSelect(true);

		// The learn panel opens on top; SkillLearnComplete later fills the same row and closes it.
		TownScene.Instance.m_skillLearnPanel.OpenPanel(m_selectUnitIndex,slotIndex);
		Refresh(m_selectButton);
	}

	public void SkillBelong()
	{
		SetBelongSkill();
	}
	public void SkillSelect()
	{
		SetSelectSkill();
	}

	public void SkillLearnComplete(SkillSaveData saveData)
	{
		m_selectButton.LearnSkill(saveData);
		Refresh(m_selectButton);
		TownScene.Instance.m_skillLearnPanel.ClosePanel();
	}

	#region Remove
	public void SkillDoRemove()
	{
		TownScene.Instance.m_removeSkillConfirmPanel.OpenPanel(m_selectUnitIndex,m_selectButton.GetSlotIndex());
	}

	public void SkillRemoveOK(int unitIndex, SkillSlotIndex slotIndex)
	{
		SoundManager.Instance.PlayActionSound("LevelUp");
		UserInfo.Instance.teamData.RemoveSkill(unitIndex,slotIndex);
		// Setting skill index 0 makes the Refresh below hide the detail area for the now empty
		// slot.
		m_selectButton.skillIndex = 0;
		Refresh(m_selectButton);
	}
	#endregion


	#region Strengthen

	public void SkillDoStrengthen()
	{
		// The costs are read back from the icons, so Refresh must already have run for the current
		// row.
		TownScene.Instance.m_skillStrengthenConfirmPanel.OpenPanel(
			m_skillStrengthen,
			m_selectUnitIndex,
			m_selectButton.GetSlotIndex(),
			m_goldIcon._itemNum,
			m_skillStoneIcon._itemNum);
	}

	public void SkillStrengthenOK()
	{
		Refresh(m_selectButton);
	}
	#endregion

	public SkillList GetBelongSkillButton(SkillSlotIndex slotIndex)
	{
		// Searches the grid's rows for the slot and returns null when no row has it.
		for(int i = 0; i < m_belongSkillListGrid.transform.childCount; i++)
		{
			SkillList skillList = m_belongSkillListGrid.transform.GetChild(i).GetComponent<SkillList>();
			if(skillList.GetSlotIndex() == slotIndex)
			{
				return skillList;
			}
		}

		return null;
	}
	public SkillList GetSelectSkillButton(SkillSlotIndex slotIndex)
	{
		for(int i = 0; i < m_selectSkillListGrid.transform.childCount; i++)
		{
			SkillList skillList = m_selectSkillListGrid.transform.GetChild(i).GetComponent<SkillList>();
			if(skillList.GetSlotIndex() == slotIndex)
			{
				return skillList;
			}
		}
		
		return null;
	}

	void ShowStrengthenUIPanel(bool show)
	{
		m_strengthenUIObject.SetActive(show);
	}

	public void SkillExit()
	{
		// The callback given to OpenPanel is called as is; ClosePanel sets it to null.
		m_skillExit();
	}
}
