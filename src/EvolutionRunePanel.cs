/*
 * Lets the player place level-10 enhance runes from a scrollable grid into one main slot and up to
 * four material slots, then consumes them all to open the gain panel with a rune one grade higher.
 * Grid icon clicks go to EnhanceClickMaterial, which either removes an already placed rune or
 * checks and places a new one. Clicks on placed slots go to EnhanceCancelMaterial. The grade of
 * the first rune placed sets m_evolutionGrade, which decides how many slots are shown and how many
 * placed runes count as complete. OpenPanel must run first because it creates both click delegates
 * and builds the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionRunePanel : GuiPanel
{
	/// <summary>
	/// Material slots. How many are shown depends on the grade: Normal shows slots 0 to 2, High
	/// shows all four, Highest shows slots 0 and 1.
	/// </summary>
	public EnhanceRuneIcon[] m_materialList = new EnhanceRuneIcon[4];
	/// <summary>
	/// None means no rune is placed yet. It is set by the first placed rune and returns to None
	/// when the placed count drops to zero.
	/// </summary>
	private ItemGrade m_evolutionGrade = ItemGrade.None;
	
	/// <summary>
	/// Grid icons call this delegate and placed slots call the cancel delegate. Both are created
	/// once, in OpenPanel, and reused when the panel reopens.
	/// </summary>
	private ClickEnhanceRuneIcon m_clickMaterialIcon = null;
	private ClickEnhanceRuneIcon m_cancelMaterialIcon = null;
	
	public UIGrid m_materialGrid;
	public EnhanceRuneIcon m_mainmaterial;
	public EnhanceRuneStatusGrid m_mainMaterialStatus;
	public UIGrid m_enhanceRuneGrid;
	public UIPanel m_dragPanel;
	public CustomButton m_evolutionButton;
	
	public void		OpenPanel()
	{
		ShowPanel();
		
		if(m_clickMaterialIcon == null)
		{
			m_clickMaterialIcon = new ClickEnhanceRuneIcon(EnhanceClickMaterial);
		}
		
		if(m_cancelMaterialIcon == null)
		{
			m_cancelMaterialIcon = new ClickEnhanceRuneIcon(EnhanceCancelMaterial);
		}
		
		m_mainmaterial.Reset();
		m_mainMaterialStatus.SetActive(false);
		for(int i = 0; i < m_materialList.Length; ++i)
		{
			m_materialList[i].Reset();
			m_materialList[i].SetActive(false);
		}
		
		Util.ResetDragPanelPosition(m_dragPanel);
		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);
		
		m_evolutionButton.SetEnable(false);
		m_evolutionGrade = ItemGrade.None;
	}
	public override void 	ClosePanel()
	{
		base.ClosePanel();
		Util.RemoveGridChild(m_enhanceRuneGrid);
	}
	
	public void		EnhanceClickMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
	{
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
		
		// A selected grid icon is already placed, so clicking it again removes it from whichever
		// slot holds its array index, checking the main slot first.
		if(currIcon._select)
		{
			EnhanceRuneIcon	deleteIcon = null;
			if(currIcon._arrayIndex == m_mainmaterial._arrayIndex)
			{
				deleteIcon = m_mainmaterial;
				m_mainMaterialStatus.SetActive(false);
			}
			else
			{
				for(int i = 0; i < m_materialList.Length; ++i)
				{
					if(m_materialList[i]._arrayIndex != arrayIndex)
						continue;
					
					deleteIcon = m_materialList[i];
					break;
				}
			}
			
			// Removal goes through the same path as clicking the slot itself, so the grid icon is
			// deselected and the button is disabled.
			EnhanceCancelMaterial(deleteIcon, deleteIcon._arrayIndex);
		}
		else
		{
			// Once the required count is reached, further runes are ignored without a message.
			if(IsCompleteSetting())
				return;
			
			// Rejections are checked in order: a rune with a second main status gives
			// EnhanceError1, a main status below level 10 gives EnhanceError3, and a grade
			// different from the first placed rune gives EnhanceError2.
			if(saveData._mainStatus[1] != null)
			{
				PopupInfo.Instance.SetTextIndex("EnhanceError1");
				return;
			}
		
			if(saveData._mainStatus[0]._level != 10)
			{
				PopupInfo.Instance.SetTextIndex("EnhanceError3");
				return;
			}
			
			// The visible slots plus the main slot match IsCompleteSetting. Normal needs 1+3=4,
			// High needs 1+4=5, and Highest needs 1+2=3.
			if(m_evolutionGrade == ItemGrade.None)
			{
				m_evolutionGrade = saveData._itemGrade;
				
				for(int i = 0; i < m_materialList.Length; ++i)
				{
					m_materialList[i].SetActive(true);
				}
				
				switch(m_evolutionGrade)
				{
				case ItemGrade.Normal:
					m_materialList[3].SetActive(false);
					break;
				case ItemGrade.High:
					break;
				case ItemGrade.Highest:
					m_materialList[2].SetActive(false);
					m_materialList[3].SetActive(false);
					break;
				}
			}
			else
			{
				if(m_evolutionGrade != saveData._itemGrade)
				{
					PopupInfo.Instance.SetTextIndex("EnhanceError2");
					return;
				}
			}
				
			
			// The main slot fills first, and later runes go into the lowest empty material slot.
			// The completion cap keeps placement from ever reaching a hidden slot.
			if(m_mainmaterial.IsSetting() == false)
			{
				m_mainmaterial.SetIcon(arrayIndex, m_cancelMaterialIcon);
				m_mainMaterialStatus.SetActive(true);
				m_mainMaterialStatus.SetEnhanceStatus(saveData);
			}
			else
			{
				for(int i = 0; i < m_materialList.Length; ++i)
				{
					if(m_materialList[i].IsSetting())
						continue;
					
					m_materialList[i].SetIcon(arrayIndex, m_cancelMaterialIcon);
					break;
				}
			}
			
			currIcon._select = true;
			
			if(IsCompleteSetting())
			{
				m_evolutionButton.SetEnable(true);
			}
		}
	}
	/// <summary>
	/// An arrayIndex of -1 marks an empty slot, so clicking it does nothing. Any removal leaves
	/// fewer than the required runes, which is why the button is disabled at the end.
	/// </summary>
	public void		EnhanceCancelMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
	{
		if(arrayIndex == -1)
			return;
		
		currIcon.Reset();
			
		// The grade is only released once nothing is placed, so a different grade can then be
		// started.
		if(GetNumSetting() == 0)
		{
			m_evolutionGrade = ItemGrade.None;
		}
		for(int i = 0; i < m_enhanceRuneGrid.transform.childCount; ++i)
		{
			EnhanceRuneIcon icon = m_enhanceRuneGrid.GetChild(i).GetComponent<EnhanceRuneIcon>();
			if(icon._arrayIndex != arrayIndex)
				continue;
			
			icon._select = false;
			break;
		}
		
		m_evolutionButton.SetEnable(false);
	}
	
	/// <summary>
	/// Counts the main slot plus every material slot that holds a rune, hidden or not.
	/// </summary>
	private int		GetNumSetting()
	{
		int count = 0;
		if(m_mainmaterial.IsSetting() == true)
		{
			count++;
		}
		for(int i = 0; i < m_materialList.Length; ++i)
		{
			if(m_materialList[i].IsSetting() == false)
				continue;
			
			count++;
		}
		
		return count;
	}
	/// <summary>
	/// Needs exactly 4 runes for Normal, 5 for High and 3 for Highest. It returns false while no
	/// grade is set.
	/// </summary>
	private bool	IsCompleteSetting()
	{
		switch(m_evolutionGrade)
		{
		case ItemGrade.Normal:
			if(GetNumSetting() == 4)
			{
				return true;
			}
			break;
		case ItemGrade.High:
			if(GetNumSetting() == 5)
			{
				return true;
			}
			break;
		case ItemGrade.Highest:
			if(GetNumSetting() == 3)
			{
				return true;
			}
			break;
		}
		
		return false;
	}
	
	public void		RuneEvolutionOK()
	{
		// The main rune's statuses are read before UseItem consumes it. They carry over to the new
		// rune, with the support status set to None if the main rune has none.
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData( m_mainmaterial._arrayIndex);
		
		EnhanceStatusIndex mainStatus = saveData._mainStatus[0]._status;
		EnhanceStatusIndex supportStatus = EnhanceStatusIndex.None;
		if(saveData._supportStatus[0] != null)
		{
			supportStatus = saveData._supportStatus[0]._status;
		}
		
		UserInfo.Instance.enhanceRuneData.UseItem(m_mainmaterial._arrayIndex);
		for(int i = 0; i < m_materialList.Length; ++i)
		{
			UserInfo.Instance.enhanceRuneData.UseItem(m_materialList[i]._arrayIndex);	
		}
		
		// The new grade is the integer value of m_evolutionGrade plus one.
		LaboratoryPanel.Instance.m_gainEnhanceRunePanel.OpenPanel(mainStatus, supportStatus, (ItemGrade)(((int)m_evolutionGrade)+1));
		
		for(int i = 0; i < m_materialList.Length; ++i)
		{
			m_materialList[i].Reset();
		}
		m_mainmaterial.Reset();
		
		// The grid is rebuilt because the consumed runes must disappear from it. The panel then
		// returns to the same state OpenPanel sets up.
		Util.RemoveGridChild(m_enhanceRuneGrid);
		Util.ResetDragPanelPosition(m_dragPanel);
		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);
		m_evolutionButton.SetEnable(false);
		m_evolutionGrade = ItemGrade.None;
	}
	
	/// <summary>
	/// Buckets non-composite level-10 runes by grade and then by main status name. It then creates
	/// one grid icon per rune, from the highest bucket index down, with names in sorted order
	/// inside each bucket.
	/// </summary>
	public void		SettingEnhanceRuneList(UIGrid grid, ClickEnhanceRuneIcon delegateClickIcon)
	{
		SortedDictionary<string, List<int>>[]	indexList = new SortedDictionary<string, List<int>>[3];
		
		for(int i = 0; i < indexList.Length; ++i)
		{
			if(indexList[i] == null)
			{
				indexList[i] = new SortedDictionary<string, List<int>>();
			}
		}
		
		//아이템 정리.
		foreach(KeyValuePair<int, EnhanceRuneSaveData> item in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
		{
			EnhanceRuneSaveData saveData = item.Value;
			
			if(saveData.IsComposite())
				continue;
			
			if(saveData.IsLevelTen() == false)
				continue;
			
			string name = Util.StatusIndexToString(saveData._mainStatus[0]._status);
			// The bucket index is the grade value minus one, so only grade values 1 to 3 fit the
			// three buckets.
			if(!indexList[((int)saveData._itemGrade) - 1].ContainsKey(name))
			{
				List<int> itemArray = new List<int>();
				indexList[((int)saveData._itemGrade) - 1].Add(name, itemArray);
			}
			
			indexList[((int)saveData._itemGrade) - 1][name].Add(item.Key);
		}
		
		//아이템 생성.
		for(int i = indexList.Length-1; i >= 0; --i)
		{
			foreach(KeyValuePair<string, List<int>> item in indexList[i])
			{
				for(int j = 0; j < item.Value.Count; ++j)
				{
					GameObject goInvenicon = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
					EnhanceRuneIcon icon = goInvenicon.GetComponent<EnhanceRuneIcon>();
					icon.SetIcon(item.Value[j], delegateClickIcon);
					Util.AddGridChild(goInvenicon, grid);
				}
			}
		}

		//다쓴 정보 해제.
		for(int j = 0; j < indexList.Length; ++j)
		{
			foreach(KeyValuePair<string, List<int>> item in indexList[j])
			{
				for(int i = 0; i < item.Value.Count; ++i)
				{
					item.Value.Clear();
				}
			}
				
			indexList[j].Clear();
			indexList[j] = null;
		}
		
		indexList = null;
		// Asks the grid to lay out the newly added children.
		grid.repositionNow = true;
	}
}
