/*
 * Lets the player pick an enhance rune to put into one equip slot of the unit in EnhancePanel.
 * OpenPanel fills a grid with rune icons and clears the preview. It also prices the equip in soul
 * stones, with the count from GetEquipNum. Clicking a rune runs EquipIconClick, which highlights
 * it, previews its stats and enables the equip button when stones suffice. EquipComplete closes
 * the panel, then saves the equip, spends the stones and the rune, and refreshes EnhancePanel.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhanceEquipPanel : GuiPanel 
{
	/// <summary>
	/// Soul stones the equip costs; at zero the material icon is hidden and equipping is never
	/// blocked.
	/// </summary>
	int							m_numSoulStone;
	int							m_equipArrayIndex;
	/// <summary>
	/// Save-data key of the rune picked last; EquipComplete reads it.
	/// </summary>
	int							m_enhanceRuneItemArrayIndex;

	EnhanceRuneIcon				m_currIcon;
	public EnhanceRuneIcon		m_equipIcon;
	public CustomLabel 			m_materialLabel;
	public EnhanceRuneStatusGrid 		m_equipRuneInfo;
	public ItemIcon				m_material;

	ClickEnhanceRuneIcon		m_clickIcon;
	public UIGrid				m_enhanceRuneGrid;
	public UIPanel				m_dragPanel;
	public CustomButton			m_equipButton;

	public void OpenPanel(int equipArrayIndex)
	{
		ShowPanel();
		// The click delegate is made once and reused for every icon built later.
		if(m_clickIcon == null) m_clickIcon = new ClickEnhanceRuneIcon(EquipIconClick);

		m_equipArrayIndex = equipArrayIndex;
		Util.ResetDragPanelPosition(m_dragPanel);

		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickIcon);
		m_equipIcon.Reset();
		m_equipIcon.SetActive(false);
		m_equipRuneInfo.SetActive(false);
		m_equipButton.SetEnable(false);

		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(EnhancePanel.Instance.m_enhanceUnitIndex);

		int numSoulStone = UserInfo.Instance.teamData.GetEquipNum(unitSaveData.unitIndex);
		m_numSoulStone = numSoulStone;
		if(numSoulStone == 0)
		{
			m_material.SetActive(false);
			m_materialLabel.SetActive(false);
		}
		else
		{
			m_material.SetActive(true);
			m_materialLabel.SetActive(true);
		}

		// The material icon always gets set, even with a count of 0, so its lacking flag can be
		// read in EquipIconClick.
		m_material.SetIcon(Util.GetSoulStoneIndex(unitSaveData.unitIndex, unitSaveData.maxGrade), m_numSoulStone, null);
		if(!UserInfo.Instance.invenData.IsHaveItem(m_material._itemIndex, m_material._itemNum))
		{
			m_material.LackAsset(true);
		}
		else
		{
			m_material.LackAsset(false);
		}
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		Util.RemoveGridChild(m_enhanceRuneGrid);
	}

	void EquipComplete()
	{
		ClosePanel();

		// The rune data is read before enhanceRuneData.UseItem consumes that entry.
		EnhanceRuneSaveData equipData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_enhanceRuneItemArrayIndex);
		UserInfo.Instance.teamData.Equip(EnhancePanel.Instance.m_enhanceUnitIndex, m_equipArrayIndex, equipData);
		UserInfo.Instance.invenData.UseItem(m_material._itemIndex, m_material._itemNum);
		UserInfo.Instance.enhanceRuneData.UseItem(m_enhanceRuneItemArrayIndex);

		SoundManager.Instance.PlayActionSound("LevelUp");
		EnhancePanel.Instance.Refresh();
	}

	void EquipCancel()
	{
		ClosePanel();
	}

	public void EquipIconClick(EnhanceRuneIcon selectIcon, int arrayIndex)
	{
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
		// Only one icon stays highlighted: the previous one is unselected first.
		if(m_currIcon != null)
		{
			m_currIcon._select = false;
		}
		m_currIcon = selectIcon;
		m_currIcon._select = true;
		m_enhanceRuneItemArrayIndex = arrayIndex;
		m_equipIcon.SetActive(true);
		// A null delegate makes clicks on the preview icon do nothing.
		m_equipIcon.SetIcon(arrayIndex, null);
		m_equipRuneInfo.SetActive(true);
		m_equipRuneInfo.SetEnhanceStatus(saveData);

		if(m_numSoulStone == 0 || !m_material._lackAsset)
		{
			m_equipButton.SetEnable(true);
		}
		else
		{
			m_equipButton.SetEnable(false);
		}
	}

	public void SettingEnhanceRuneList(UIGrid grid, ClickEnhanceRuneIcon delegateClickIcon)
	{
		// Holds one bucket per item grade, keyed by the name of the first main stat.
		// SortedDictionary lists keys in sorted order.
		SortedDictionary<string, List<int>>[] enhanceTable = new SortedDictionary<string, List<int>>[3];
		for(int i = 0; i < enhanceTable.Length; ++i)
		{
			if(enhanceTable[i] == null)
			{
				enhanceTable[i] = new SortedDictionary<string, List<int>>();
			}
		}
		
		foreach(KeyValuePair<int, EnhanceRuneSaveData> iter in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
		{
			EnhanceRuneSaveData itemData = iter.Value;
			// Runes at level zero are left out of the list.
			if(itemData.IsLevelZero())
			{
				continue;
			}
			
			// 첫번째 메인 스텟을 기준으로 정렬
			string key = Util.StatusIndexToString(itemData._mainStatus[0]._status);
			// The grade value minus one picks the bucket, so only grade values 1 to 3 fit the
			// three buckets.
			if(!enhanceTable[(int)itemData._itemGrade -1].ContainsKey(key))
			{
				List<int> indexList = new List<int>();
				enhanceTable[(int)itemData._itemGrade -1].Add(key, indexList);
			}
			
			enhanceTable[(int)itemData._itemGrade -1][key].Add(iter.Key);
		}
		
		// Highest bucket first, so the best grade leads the grid.
		for(int grade = enhanceTable.Length - 1; grade >= 0; --grade)
		{
			foreach(KeyValuePair<string, List<int>> _iter in enhanceTable[grade])
			{
				int cnt = 0;
				while(cnt < _iter.Value.Count)
				{
					GameObject IconObj = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
					EnhanceRuneIcon Item = IconObj.GetComponent<EnhanceRuneIcon>();
					Item.SetIcon(_iter.Value[cnt], delegateClickIcon);
					Util.AddGridChild(IconObj, grid);
					++cnt;
				}
			}
		}
		
		for(int i = 0; i < enhanceTable.Length; ++i)
		{
			foreach(KeyValuePair<string, List<int>> _iter in enhanceTable[i])
			{
				int cnt = 0;
				while(cnt < _iter.Value.Count)
				{
					_iter.Value.Clear();
					++cnt;
				}
			}
			enhanceTable[i].Clear();
			enhanceTable[i] = null;
		}
		enhanceTable = null;

		grid.repositionNow = true;
	}
}
