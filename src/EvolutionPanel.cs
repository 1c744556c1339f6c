/*
 * Lets the player raise a team unit's grade by paying gold and materials. OpenPanel works out the
 * gold cost and material list for the given grade and shows one row per material. It enables the
 * confirm button only if every material, the gold and the unit's max grade allow it. EvolutionDo
 * then spends what OpenPanel computed and calls the exit callback. m_gold and m_materialList are
 * shared between the two, so OpenPanel must run first, and ClosePanel clears the list for the next
 * opening.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvolutionPanel : GuiPanel
{
	private static EvolutionPanel		instance;
	int									m_gold;
	List<MaterialData>					m_materialList = new List<MaterialData>();
	int									m_evolutionUnitIndex;

	public CustomLabel					m_requireGoldLabel;
	public CustomLabel					m_lackAssetsLabel;
	public UIGrid						m_materialGrid;
	public CustomButton					m_evolutionDoButton;


	DelegateEvolutionExit				m_evolutionExit;

	public static EvolutionPanel Instance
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
	}
	
	public void OpenPanel(DelegateEvolutionExit evolutionExit, int unitIndex, int grade)
	{
		ShowPanel();

		m_evolutionExit = evolutionExit;

		m_evolutionUnitIndex = unitIndex;

		bool enableEvolution = true;

		UnitSaveData unitSaveData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);

		// The soul stone is chosen by the unit's maxGrade, not by the grade being evolved from.
		int soulIndex = Util.GetSoulStoneIndex(unitIndex, unitSaveData.maxGrade);
		
		// This formula only holds for grades outside 1 to 5, which the switch overrides; for
		// example, grade 6 costs (6 + 1) * 50000 = 350000.
		m_gold = (grade + 1) * 50000;
		switch(grade)
		{
		case 1:
			m_gold = 30000;
			break;
		case 2:
			m_gold = 150000;
			break;
		case 3:
			m_gold = 500000;
			break;
		case 4:
			m_gold = 1000000;
			break;
		case 5:
			m_gold = 5000000;
			break;
		}

		MaterialData soulMaterial = new MaterialData();
		soulMaterial._itemIndex = soulIndex;
		soulMaterial._num = grade * 5;
		m_materialList.Add(soulMaterial);
		

		// count grows with each rune tier added, so higher tiers need fewer runes. At grade 5 the
		// list is soul stones 25, GoldRune 5, RedRune 10, GreenRune 15, BlueRune 20 and BlackRune
		// 25, while grade 1 needs only 5 soul stones and 5 BlackRune.
		int count = 1;
		if(grade >= 5)
		{
			soulMaterial = new MaterialData();
			soulMaterial._itemIndex = Util.ChangeFromItemNameToItemIndex("GoldRune");
			soulMaterial._num = 5 * count;
			m_materialList.Add(soulMaterial);
			count++;
		}
		if(grade >= 4)
		{
			soulMaterial = new MaterialData();
			soulMaterial._itemIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
			soulMaterial._num = 5 * count;
			m_materialList.Add(soulMaterial);
			count++;
		}
		if(grade >= 3)
		{
			soulMaterial = new MaterialData();
			soulMaterial._itemIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
			soulMaterial._num = 5 * count;
			m_materialList.Add(soulMaterial);
			count++;
		}
		if(grade >= 2)
		{
			soulMaterial = new MaterialData();
			soulMaterial._itemIndex = Util.ChangeFromItemNameToItemIndex("BlueRune");
			soulMaterial._num = 5 * count;
			m_materialList.Add(soulMaterial);
			count++;
		}

		soulMaterial = new MaterialData();
		soulMaterial._itemIndex = Util.ChangeFromItemNameToItemIndex("BlackRune");
		soulMaterial._num = 5 * count;
		m_materialList.Add(soulMaterial);

		for(int i = 0; i < m_materialList.Count; i++)
		{
			GameObject evolutionListObject = ResourceManager.Instance.ClonePrefab("CombinationList");
			CombinationList evolutionList = evolutionListObject.GetComponent<CombinationList>();
			InvenSaveData invenData = UserInfo.Instance.invenData.GetInvenInfoByItemIndex(m_materialList[i]._itemIndex);
			// A false result from SetIcon is taken to mean there is not enough of that material.
			if(evolutionList.SetIcon(m_materialList[i]._itemIndex, m_materialList[i]._num, invenData) == false)
			{
				enableEvolution = false;
			}
			Util.AddGridChild(evolutionListObject, m_materialGrid);
		}

		m_materialGrid.repositionNow = true;

		m_requireGoldLabel.SetTextScriptArgument(new object[]{m_gold});
		if(UserInfo.Instance.invenData.gold < m_gold)
		{
			enableEvolution = false;
		}

		UnitSaveData teamMateData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex(unitIndex);

		if(teamMateData.grade >= teamMateData.maxGrade)
		{
			enableEvolution = false;
		}

		if(enableEvolution == false)
		{
			m_lackAssetsLabel.SetActive(true);
			m_evolutionDoButton.SetEnable(false);
		}
		else
		{
			m_evolutionDoButton.SetEnable(true);
			m_lackAssetsLabel.SetActive(false);
		}
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel();
		m_evolutionExit = null;
		m_evolutionUnitIndex = -1;
		m_materialList.Clear();
		// Destroy only takes effect at the end of the frame, so DetachChildren empties the grid
		// right away and a reopened panel does not count the old rows.
		for(int i = 0 ; i < m_materialGrid.transform.childCount; i++) {
			Destroy(m_materialGrid.transform.GetChild(i).gameObject);
		}
		m_materialGrid.transform.DetachChildren();
	}
	
	public void EvolutionDo()
	{
		// The costs are used as computed in OpenPanel; nothing is checked again here.
		UserInfo.Instance.invenData.ChangeGold( -m_gold);
		
		
		for(int i = 0; i < m_materialList.Count; i++)
		{
			UserInfo.Instance.invenData.UseItem (m_materialList[i]._itemIndex,m_materialList[i]._num);
		}
		UserInfo.Instance.teamData.DoEvolution(m_evolutionUnitIndex);

		TownScene.Instance.m_infoPanel.SetCharacter(m_evolutionUnitIndex);

		TownScene.Instance.m_infoPanel.m_cardInfo.StartEvolutionEffect();

		EvolutionExit();
	}
	public void EvolutionExit()
	{
		m_evolutionExit();
	}
}
