/*
 * Shows a detail popup for one inventory item: its icon, name, owned count, price and description.
 * For items that teach a skill, it also shows the skill's info and a label of units failing the
 * learn check. OpenPanel shows the panel and calls Refresh. Any left mouse press closes it, and
 * the object is released once the hide effect ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetailInvenSkillPanel : Prefab2D
{
	int m_numItem = 0;
	ItemScript m_script;
	
	public UISprite m_itemIconSprite;
	public UISprite m_soulStoneSprite;

	public CustomLabel	m_nameLabel;
	public CustomLabel	m_numLabel;
	public CustomLabel	m_priceLabel;
	public CustomLabel	m_explain;

	public DetailSkillInfo m_skillInfo;
	public GameObject m_skillInfoObject;
	public CustomLabel	m_learnSkillCharacterListLabel;
	
	public void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			ClosePanel ();
		}
	}
	/// <summary>
	/// Release runs after the hide effect finishes, so the closing effect plays first.
	/// </summary>
	public override void EffectHideEnd ()
	{
		base.EffectHideEnd ();
		Release ();
	}
	
	public void OpenPanel(int itemIndex)
	{
		ShowPanel ();
		Refresh (itemIndex);
	}
	public override void ClosePanel()
	{
		base.ClosePanel ();
	}
	
	public void Refresh(int itemIndex)
	{
		// Items missing from the inventory show a count of 0.
		InvenSaveData invenInfo = UserInfo.Instance.invenData.GetInvenInfoByItemIndex (itemIndex);
		
		if(invenInfo != null)
		{
			m_numItem = invenInfo.num;
		}
		else
		{
			m_numItem = 0;
		}
		
		m_script = ScriptManager.Instance.GetItemScript(itemIndex);

		// Soul stones use the character icon atlas plus a grade overlay. Other items use the
		// general icon atlas and hide the overlay.
		if(m_script._itemType == ItemType.SoulStone)
		{
			// The overlay is the stone's grade, the digit after the first "_": "Abc_3" gives SoulStone3.
			int index = m_script._itemIndexName.IndexOf("_");
			m_soulStoneSprite.gameObject.SetActive(true);
			m_soulStoneSprite.spriteName = string.Format("SoulStone{0}", int.Parse(m_script._itemIndexName.Substring(index + 1, 1)));
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("CharacterIcon_Atlas");
		}
		else
		{
			m_soulStoneSprite.gameObject.SetActive(false);
			m_itemIconSprite.atlas = ResourceManager.Instance.GetAtlas("Icon_Atlas");
		}
		
		m_itemIconSprite.spriteName = string.Format("{0}", m_script._icon);
		m_nameLabel.SetText(m_script._itemName);
		m_numLabel.SetTextScriptArgument(m_numItem);
		m_priceLabel.SetTextScriptArgument(m_script._price);
		m_explain.SetText (m_script._explain);
		
		
		
		
		// Skill index 0 means the item teaches no skill, so the skill section is hidden.
		if(m_script._skillIndex == 0)
		{
			m_skillInfoObject.SetActive(false);
		}
		else
		{
			m_skillInfoObject.SetActive(true);
			
			m_skillInfo.SetSkillInfo(m_script._skillIndex, 1);
			string learnCharacter = string.Empty;
			
			// "%p," is added when the player's own unit fails IsEnableLearnSkill. After that, each
			// unit from LoadUnitList that fails the check appends its name.
			if(!UserInfo.Instance.teamData.IsEnableLearnSkill(UserInfo.Instance.teamData.GetPlayerUnitSaveData().unitIndex, m_script._skillIndex))
			{
				learnCharacter += "%p,";
			}
			
			List<int> unitList = UserInfo.Instance.teamData.LoadUnitList();
			for(int i=0; i<unitList.Count; i++)
			{
				UnitScript scr = ScriptManager.Instance.GetUnitScript(unitList[i]);
				
				if(UserInfo.Instance.teamData.IsEnableLearnSkill(unitList[i], m_script._skillIndex))
				{
					continue;
				}
				
				
				learnCharacter += scr._unitName;
			}
			
			m_learnSkillCharacterListLabel.SetText(learnCharacter);
		}
	}
}
