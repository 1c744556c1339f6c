/*
 * Panel listing loaded skills as buttons, sorted by display name because the SortedDictionary is
 * keyed by _skillName. OpenPanel builds one button per unique name. Clicking a button selects that
 * skill in SkillToolScene by its index name and closes the panel, and the type popup hides buttons
 * of other types. ClosePanel empties both the dictionary and the grid, so the next open rebuilds
 * everything.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SkillLoadPanel : GuiPanel {
	
	public UIPanel	m_dragPanel;
	public UIGrid	m_buttolList;
	public UIPopupList	m_skillTypeList;
	
	public SortedDictionary<string,SkillScript> m_skillList = new SortedDictionary<string, SkillScript>();
	
	public void Start()
	{
		for(SkillType skillType = SkillType.None ; skillType < SkillType.Max ; ++skillType)
		{
			m_skillTypeList.items.Add(string.Format("{0}",skillType));
		}
	}
	
	public void OpenPanel()
	{
		ShowPanel();
		
		foreach(SkillScript script in SkillToolScene.Instance.GetSkilldataList().Values)
		{
			// Skills that share a display name keep only one entry; the others are logged and get
			// no button.
			if(m_skillList.ContainsKey(script._skillName))
			{
				Debug.Log (string.Format("Skill Duplicate!! Index={0}, Name={1}",script._skillIndexName,script._skillName));
				continue;
			}
			
			m_skillList.Add (script._skillName,script);
		}
		
		foreach(SkillScript script in m_skillList.Values)
		{
			GameObject obj = ResourceManager.Instance.ClonePrefab("CustomButton");
			// The GameObject name carries the skill's index name; SkillLoadButtonClick and
			// ChangeSkillType read it back to look the skill up.
			obj.name = script._skillIndexName;
			CustomButton butt = obj.GetComponent<CustomButton>();
			butt.m_text.SetText(script._skillName);
			Util.AddGridChild(obj,m_buttolList);
			UIEventListener ev = UIEventListener.Get (obj);
			ev.onClick += SkillLoadButtonClick;
		}
		
		ChangeSkillType();
		m_buttolList.repositionNow = true;
	}
	
	public override void ClosePanel ()
	{
		base.ClosePanel ();
		
		m_skillList.Clear();
		Util.RemoveGridChild(m_buttolList);
	}
	
	void SkillLoadButtonClick(GameObject clickObject)
	{
		SkillToolScene.Instance.SelectData(clickObject.name);
		
		ClosePanel();
	}
	
	public void ChangeSkillType()
	{
		// An empty selection leaves the buttons and scroll position as they are.
		if(m_skillTypeList.value == string.Empty)
		{
			return;
		}
			
		Util.ResetDragPanelPosition(m_dragPanel);
		SkillType skillType = (SkillType)Enum.Parse(typeof(SkillType),m_skillTypeList.value);
		
		// All buttons are switched back on first, so changing from one type to another does not
		// leave earlier hidden buttons hidden; with None selected, every button stays visible.
		for(int i = 0 ; i < m_buttolList.transform.childCount ; ++i)
		{
			m_buttolList.transform.GetChild(i).gameObject.SetActive(true);
		}
		
		if(skillType != SkillType.None)
		{
			for(int i = 0 ; i < m_buttolList.transform.childCount ; ++i)
			{
				GameObject obj = m_buttolList.transform.GetChild(i).gameObject;
				SkillScript skill = SkillToolScene.Instance.GetSkillData(obj.name);
			
				if(skill == null)
				{
					Debug.Log (string.Format("LoadButtonname is Invalid ={0}",obj.name));
					continue;
				}
				
				if(skill._skillType != skillType)
				{
					obj.SetActive(false);
				}
			}
		}
		
		// Asks the grid to lay out its children again after visibility has changed.
		m_buttolList.repositionNow = true;
	}
	
	void Exit()
	{
		ClosePanel();
	}
}
