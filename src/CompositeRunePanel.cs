/*
 * Lets the player pick two same-grade runes from a sorted grid, previews the combined rune, and on
 * confirm spends gold, soul and both material runes. Only runes with a non-zero level and no
 * second main stat can be picked. OpenPanel builds the grid and wires grid icons to
 * EnhanceClickMaterial and slot icons to EnhanceCancelMaterial; clicking a grid icon that is
 * already selected also goes to the cancel path. The first chosen material's grade is held in
 * m_compositeGrade, and every later pick must match it. m_compositeRune is built once both slots
 * are filled and is handed to the gain panel by RuneCompositeOK.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompositeRunePanel : GuiPanel
{
	
	/// <summary>
	/// Grade shared by the picked materials. None means no grade is locked; it returns to None when
	/// both slots empty, on close and after a composite.
	/// </summary>
	ItemGrade m_compositeGrade = ItemGrade.None;
	
	public ItemIcon m_goldIcon;
	public ItemIcon m_soulIcon;
	public CustomButton m_compositeButton;

	/// <summary>
	/// Created on first open and reused. Grid icons call EnhanceClickMaterial and slot icons call
	/// EnhanceCancelMaterial.
	/// </summary>
	ClickEnhanceRuneIcon m_clickMaterialIcon = null;	
	ClickEnhanceRuneIcon m_cancelMaterialIcon = null;
	public EnhanceRuneIcon m_resultIcon;
	public EnhanceRuneStatusGrid m_resultRuneStat;

	public UIGrid m_enhanceRuneGrid;
	public UIPanel m_dragPanel;
	
	/// <summary>
	/// Preview of the combined rune. It is filled only when both slots are set and is cleared by
	/// every cancel.
	/// </summary>
	EnhanceRuneSaveData m_compositeRune = new EnhanceRuneSaveData();
	
	
	/// <summary>
	/// Two material slots; IsCompleteSetting treats the panel as ready only when both are filled.
	/// </summary>
	public EnhanceRuneIcon[] m_materialList = new EnhanceRuneIcon[2];
	public EnhanceRuneStatusGrid[] m_materialStatList = new EnhanceRuneStatusGrid[2];
	
	
	public void OpenPanel()
	{
		ShowPanel ();
		
		if(m_clickMaterialIcon == null)
		{
			m_clickMaterialIcon = new ClickEnhanceRuneIcon(EnhanceClickMaterial);
		}
		
		if(m_cancelMaterialIcon == null)
		{
			m_cancelMaterialIcon = new ClickEnhanceRuneIcon(EnhanceCancelMaterial);
		}
		
		m_materialList[0].Reset();
		m_materialStatList[0].SetActive(false);
		
		m_materialList[1].Reset();
		m_materialStatList[1].SetActive(false);
		
		m_resultIcon.Reset();
		m_resultRuneStat.SetActive(false);
		
		// The cost icons start at zero until a material sets the grade.
		m_goldIcon.SetIcon(Util.ChangeFromItemNameToItemIndex("Gold"), 0, null);
		m_soulIcon.SetIcon(Util.ChangeFromItemNameToItemIndex("Soul"), 0, null);

		Util.ResetDragPanelPosition(m_dragPanel);

		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);
		m_compositeButton.SetEnable(false);
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel ();
		
		Util.RemoveGridChild(m_enhanceRuneGrid);
		
		m_compositeGrade = ItemGrade.None;
	}
	
	public void EnhanceClickMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
	{
		// arrayIndex is the rune's key in the user's rune data, not a slot position.
		EnhanceRuneSaveData data = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
		
		
		// A grid icon that is already in a slot acts as a toggle: the code finds the slot holding
		// the same rune and releases it.
		if(currIcon._select)
		{
			EnhanceRuneIcon target = null;
			for(int i=0; i<m_materialList.Length; i++)
			{
				if(m_materialList[i]._arrayIndex != arrayIndex)
					continue;
				
				target = m_materialList[i];
				break;
			}
			
			EnhanceCancelMaterial(target, target._arrayIndex);
			
			return;
		}
		
		// Both slots are filled, so further picks are ignored until one is released.
		if(IsCompleteSetting())
			return;
		
		// Runes that already carry a second main stat are refused with a popup.
		if(data._mainStatus[1] != null)
		{
			PopupInfo.Instance.SetTextIndex("EnhanceError1");
			return;
		}
		
		if(data._mainStatus[0]._level == 0)
		{
			PopupInfo.Instance.SetTextIndex("EnhanceError4");
			return;
		}
		
		// The first material fixes the grade. A second material of a different grade is refused
		// with a popup.
		if(m_compositeGrade == ItemGrade.None)
		{
			m_compositeGrade = data._itemGrade;
		}
		else
		{
			if(m_compositeGrade != data._itemGrade)
			{
				PopupInfo.Instance.SetTextIndex("EnhanceError2");
				return;
			}
		}
		
		// Fills the first empty slot, so picks go to slot 0 and then slot 1.
		for(int i=0; i<m_materialList.Length; i++)
		{
			if (m_materialList[i].IsSetting() == true)
				continue;
			
			m_materialList[i].SetIcon(arrayIndex, m_cancelMaterialIcon);
			m_materialStatList[i].SetActive(true);
			m_materialStatList[i].SetEnhanceStatus(data);
			
			break;
		}
		
		currIcon._select = true;
		
		// Cost depends only on grade; for example, High runes show 100000 gold and 40000 soul. Any
		// other grade leaves the counts unchanged.
		switch(m_compositeGrade)
		{
		case ItemGrade.Normal:
			m_goldIcon.SetNum(10000);
			m_soulIcon.SetNum(4000);
			break;
		case ItemGrade.High:
			m_goldIcon.SetNum(100000);
			m_soulIcon.SetNum(40000);
			break;
		case ItemGrade.Highest:
			m_goldIcon.SetNum(200000);
			m_soulIcon.SetNum(80000);
			break;
		}
		
		
		
		// Affordability is checked only once both slots are filled. A shortfall in either asset
		// marks that icon and keeps the button disabled.
		if(IsCompleteSetting())
		{
			bool lackGoldItem = false;
			
			if(!UserInfo.Instance.invenData.IsHaveItem(m_goldIcon._itemIndex, m_goldIcon._itemNum))
			{
				m_goldIcon.LackAsset(true);
				lackGoldItem = true;
			}
			else
			{
				m_goldIcon.LackAsset(false);
			}
			
			if(!UserInfo.Instance.invenData.IsHaveItem(m_soulIcon._itemIndex, m_soulIcon._itemNum))
			{
				m_soulIcon.LackAsset(true);
				lackGoldItem = true;
			}
			else
			{
				m_soulIcon.LackAsset(false);
			}
			
			if(lackGoldItem == false)
			{
				m_compositeButton.SetEnable(true);
			}
			else
			{
				m_compositeButton.SetEnable(false);
			}

			// The result keeps each material's first main stat: slot 0's goes in main stat 0 and
			// slot 1's in main stat 1.
			m_compositeRune._itemIndex = Util.GetEnhanceRuneItemIndexByGrade(m_compositeGrade);
			m_compositeRune._itemGrade = m_compositeGrade;

			EnhanceRuneSaveData temp;
			temp = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_materialList[0]._arrayIndex);
			
			EnhanceRuneStatusData tempData = new EnhanceRuneStatusData();
			tempData._status = temp._mainStatus[0]._status;
			tempData._level = temp._mainStatus[0]._level;
			
			m_compositeRune._mainStatus[0] = tempData;
			
			EnhanceRuneSaveData temp2 = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_materialList[1]._arrayIndex);
			
			EnhanceRuneStatusData tempData2 = new EnhanceRuneStatusData();
			tempData2._status = temp2._mainStatus[0]._status;
			tempData2._level = temp2._mainStatus[0]._level;

			m_compositeRune._mainStatus[1] = tempData2;

			// tempData and tempData2 are the objects just stored in m_compositeRune, so these
			// changes show in the preview. Slot 1's level is capped at 5, then subtracted from
			// slot 0's level, with a floor of 0. Levels 8 and 7 become 3 and 5; levels 3 and 4
			// become 0 and 4.
			if(tempData2._level > 5)
			{
				tempData2._level = 5;
			}
		
		
			tempData._level -= tempData2._level;
			
			if(tempData._level < 0)
				tempData._level = 0;
			
		
			// Only slot 0's first support stat carries over to the result.
			if(temp._supportStatus[0] != null)
			{
				EnhanceRuneStatusData tempData3 = new EnhanceRuneStatusData();
				tempData3._status = temp._supportStatus[0]._status;
				tempData3._level = temp._supportStatus[0]._level;
				m_compositeRune._supportStatus[0] = tempData3;
			}
			
			m_resultIcon.SetIcon(m_compositeRune, null);
			m_resultRuneStat.SetActive(true);
			m_resultRuneStat.SetEnhanceStatus(m_compositeRune);
		}
	}
	
	public void EnhanceCancelMaterial(EnhanceRuneIcon currIcon, int arrayIndex)
	{
		// -1 marks an empty slot, so clicking an empty slot does nothing.
		if(arrayIndex == -1)
			return;
		
		for(int i=0; i<m_materialList.Length; i++)
		{
			if(m_materialList[i]._arrayIndex != arrayIndex)
				continue;

			m_materialList[i].Reset();
			m_materialStatList[i].SetActive(false);

		}
		
		// With both slots empty, the grade lock is released so any grade can be picked next.
		if(GetNumSetting() == 0)
		{
			m_compositeGrade = ItemGrade.None;
			m_goldIcon.SetNum(0);
			m_soulIcon.SetNum(0);
		}
		
		// Clears the selected flag on the matching grid icon so that rune can be picked again.
		for(int i=0; i<m_enhanceRuneGrid.transform.childCount; i++)
		{
			EnhanceRuneIcon icon = m_enhanceRuneGrid.GetChild(i).GetComponent<EnhanceRuneIcon>();
			

			if(icon._arrayIndex != arrayIndex)
				continue;

			icon._select = false;
			break;
		}
		
		// Any cancel zeroes the costs, disables the button and drops the preview, even when one
		// material stays in its slot. The next pick sets the costs again.
		m_goldIcon.SetNum(0);
		m_soulIcon.SetNum(0);
		m_compositeButton.SetEnable(false);
		
		m_resultIcon.Reset();
		m_resultRuneStat.SetActive(false);
		
		m_compositeRune.Reset ();
	}
	
	public void RuneCompositeOK()
	{
		// Consumes both material runes and the gold and soul shown on the cost icons. It then
		// passes m_compositeRune to the gain panel, whose OpenPanel adds it to the user's runes.
		for(int i=0; i<m_materialList.Length; i++)
		{
			UserInfo.Instance.enhanceRuneData.UseItem(m_materialList[i]._arrayIndex);
		}
		
		UserInfo.Instance.invenData.UseItem(m_goldIcon._itemIndex, m_goldIcon._itemNum);
		UserInfo.Instance.invenData.UseItem(m_soulIcon._itemIndex, m_soulIcon._itemNum);
		
		LaboratoryPanel.Instance.m_gainEnhanceRunePanel.OpenPanel(m_compositeRune);
		
		
		// Returns the panel to its opening state. The grid is rebuilt from current rune data so
		// the consumed runes disappear.
		for(int i=0; i<m_materialList.Length; i++)
		{
			m_materialList[i].Reset();
			m_materialStatList[i].SetActive(false);
		}
		
		m_compositeGrade = ItemGrade.None;
		
		Util.RemoveGridChild(m_enhanceRuneGrid);
		
		Util.ResetDragPanelPosition(m_dragPanel);

		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickMaterialIcon);
		
		m_resultIcon.Reset();
		m_resultRuneStat.SetActive(false);
		
		m_compositeRune.Reset();
		
		m_compositeButton.SetEnable(false);
	}
	
	public void SettingEnhanceRuneList(UIGrid grid, ClickEnhanceRuneIcon delegateClickIcon)
	{
		// One bucket per grade, at index grade value minus 1. Each bucket is keyed by main stat
		// name, so runes with the same stat sit together in name order.
		SortedDictionary<string, List<int> >[] sortedEnhanceList = new SortedDictionary<string, List<int>>[3];
		for(int i=0; i<sortedEnhanceList.Length; i++)
		{
			if(sortedEnhanceList[i] == null)
			{
				sortedEnhanceList[i] = new SortedDictionary<string, List<int>>();
			}
		}
		
		Dictionary<int, EnhanceRuneSaveData>.Enumerator idx = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList().GetEnumerator();
		
		for(; idx.MoveNext();)
		{
			EnhanceRuneSaveData data = idx.Current.Value;

			// Composite and level-zero runes are left out of the grid.
			if(data.IsComposite())
			{
				continue;
			}

			if(data.IsLevelZero())
			{
				continue;
			}






			string statName = Util.StatusIndexToString(data._mainStatus[0]._status);

			if(!sortedEnhanceList[(int)data._itemGrade-1].ContainsKey(statName))
			{
				List<int> list = new List<int>();
				sortedEnhanceList[(int)data._itemGrade-1].Add(statName, list);
			}

			sortedEnhanceList[(int)data._itemGrade-1][statName].Add(idx.Current.Key);
		}
		// Buckets are added from the last index down, so the higher grade value comes first.
		// Within a bucket, runes follow stat name order, then the rune data's enumeration order.
		for(int i=sortedEnhanceList.Length-1; i>=0; i--)
		{
			SortedDictionary<string, List<int> >.Enumerator i1 = sortedEnhanceList[i].GetEnumerator();
			
			for(; i1.MoveNext();)
			{
				for(int j=0; j<i1.Current.Value.Count; j++)
				{
					// Each rune gets a fresh prefab clone. ClosePanel and RuneCompositeOK remove
					// the old children before any rebuild.
					GameObject clone = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
					EnhanceRuneIcon icon = clone.GetComponent<EnhanceRuneIcon>();
					
					icon.SetIcon(i1.Current.Value[j], delegateClickIcon);
					
					Util.AddGridChild(clone, grid);
				}
			}
		}
		
		// Empties the temporary buckets once the icons are built.
		for(int i=0; i<sortedEnhanceList.Length; i++)
		{
			SortedDictionary<string, List<int> >.Enumerator i1 = sortedEnhanceList[i].GetEnumerator();
			for(; i1.MoveNext();)
			{
				for(int j=0; j<i1.Current.Value.Count; j++)
				{
					i1.Current.Value.Clear ();
				}
			}
			sortedEnhanceList[i].Clear ();
			sortedEnhanceList[i] = null;
		}
		
		sortedEnhanceList = null;
		
		// Asks the grid to lay out the newly added children.
		grid.repositionNow = true;
	}
	
	/// <summary>
	/// Counts the slots whose icon reports a material set.
	/// </summary>
	int GetNumSetting()
	{
		int num = 0;
		
		for(int i=0; i<m_materialList.Length; i++)
		{
			
			if (m_materialList[i].IsSetting() == true)
				num++;
		}
		return num;
	}
	
	bool IsCompleteSetting()
	{
		if(GetNumSetting() != 2)
			return false;
		
		return true;
	}
	
	
}
