/*
 * Shows the enhancement-rune slots of one team unit and removes runes from them. OpenPanel stores
 * the unit index and exit callback, then calls Refresh. Refresh reads the unit's grade and
 * equipped runes from UserInfo and rebuilds the slot rows. EnhanceDeleteConfirmOK changes the save
 * data and then calls Refresh again.
 */
using UnityEngine;

public class EnhancePanel : GuiPanel {

	private static EnhancePanel			instance;
	
	public int							m_enhanceUnitIndex;

	public UIGrid						m_enhanceListGrid;

	DelegateEnhanceExit					m_enhanceExit;

	public EnhanceEquipPanel			m_equipPanel;
	public EnhanceDeleteConfirmPanel	m_deleteConfirmPanel;
	public EnhanceList[]				m_equipList = new EnhanceList[6];

	public static EnhancePanel Instance
	{
		get{return instance;}
	}
	
	public override void Awake()
	{
		base.Awake();
		
		// Only the first panel to wake becomes the shared instance; later ones keep running but
		// cannot be reached through Instance.
		if(instance != null)
		{
			return;
		}
		instance = this;
	}

	public void OpenPanel(DelegateEnhanceExit enhanceExit, int selectUnitIndex)
	{
		ShowPanel();
		m_enhanceExit = enhanceExit;
		m_enhanceUnitIndex = selectUnitIndex;
		Refresh();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		m_enhanceExit = null;
	}

	public void Refresh()
	{
		UnitSaveData cardData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(m_enhanceUnitIndex);
		EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(m_enhanceUnitIndex);
		
		// All six rows are hidden first so that rows beyond the current grade's slot count stay
		// hidden; a grade allowing 3 slots shows rows 0 to 2 only.
		for(int i = 0; i < m_equipList.Length; i++)
		{
			m_equipList[i].SetActive(false);
		}

		UnitScript unitScript = ScriptManager.Instance.GetUnitScript(cardData._unitIndex);
		// Grades start at 1, so grade 1 reads _gradeScript[0]; _enhanceNum must not exceed the six
		// rows in m_equipList.
		for(int i = 0; i < unitScript._gradeScript[cardData.grade - 1]._enhanceNum; i++)
		{
			m_equipList[i].SetActive(true);
		}
		
		for(int i = 0; i < unitScript._gradeScript[cardData.grade - 1]._enhanceNum; i++)
		{
			EnhanceRuneSaveData enhanceRune = equipData._equipData[i];
			
			m_equipList[i].SetInfo(i, enhanceRune);
		}
		
		m_enhanceListGrid.repositionNow = true;
		
		TownScene.Instance.m_infoPanel.SetCharacter(m_enhanceUnitIndex);
	}

	public void EnhanceExit()
	{
		m_enhanceExit();
	}

	public void EnhanceDeleteConfirmOK(int arrayIndex, bool usePotion)
	{
		// With the potion, the rune goes back to the rune store, and a Highest-grade rune also
		// costs one EnhanceCancelPotion; without it, this code only unequips the rune.
		if(usePotion == true)
		{
			EquipData equipData = UserInfo.Instance.teamData.LoadEquipData(m_enhanceUnitIndex);
			EnhanceRuneSaveData enhanceRune = equipData._equipData[arrayIndex];
			UserInfo.Instance.enhanceRuneData.AddEnhanceRune(enhanceRune);
			
			if(enhanceRune._itemGrade == ItemGrade.Highest)
			{
				UserInfo.Instance.invenData.UseItem(Util.ChangeFromItemNameToItemIndex("EnhanceCancelPotion"),1);
			}
		}

		UserInfo.Instance.teamData.UnEquip(m_enhanceUnitIndex, arrayIndex);
		SoundManager.Instance.PlayActionSound("LevelUp");

		Refresh();
	}


}
