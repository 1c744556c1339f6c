/*
 * Builds the list of runes that match the grade and inclusion toggles, shows how many there are,
 * and sells them all for their item prices. CheckSellCondition must run after any toggle change so
 * that m_sellList and the count match what LumpSellOK will sell.
 */
using UnityEngine;
using System.Collections.Generic;

public class LumpSellPanel : GuiPanel
{
	List<int> m_sellList = new List<int>();
	
	public UIToggle m_highestToggle;
	public UIToggle m_highToggle;
	public UIToggle m_normalToggle;
	
	public UIToggle m_includeSupprotToggle;
	public UIToggle m_includeStrengthenToggle;	
	public UIToggle m_includeFullStrengthenToggle;
	
	public CustomLabel m_numRuneLabel;
	
	public CustomButton m_sellButton;
	
	public void OpenPanel()
	{
		ShowPanel ();
		
		// The defaults select Normal-grade runes only and exclude strengthened, fully strengthened
		// and support runes.
		m_highestToggle.value = false;
		m_highToggle.value = false;
		m_normalToggle.value = true;
		
		m_includeSupprotToggle.value = false;
		m_includeStrengthenToggle.value = false;	
		m_includeFullStrengthenToggle.value = false;
		
		CheckSellCondition();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel ();
	}
	
	public void CheckSellCondition()
	{
		m_sellList.Clear ();
		
		Dictionary<int, EnhanceRuneSaveData>.Enumerator idx = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList().GetEnumerator();
		
		for(; idx.MoveNext();)
		{
			EnhanceRuneSaveData data = idx.Current.Value;
			
			// Grades other than these three are never skipped by the grade checks.
			if(data._itemGrade == ItemGrade.Highest && m_highestToggle.value == false)
				continue;
			
			if(data._itemGrade == ItemGrade.High && m_highToggle.value == false)
				continue;
			
			
			if(data._itemGrade == ItemGrade.Normal && m_normalToggle.value == false)
				continue;
			
			
			// Level 0 runes pass both level filters. Level 10 needs the full-strengthen toggle,
			// and any other non-zero level needs the strengthen toggle. Runes with a support stat
			// also need the support toggle.
			int statLevel = data._mainStatus[0]._level;
			
			if(statLevel != 0 && statLevel != 10 && m_includeStrengthenToggle.value == false)
			{
				continue;
			}
			
			if(statLevel == 10 && m_includeFullStrengthenToggle.value == false)
			{
				continue;
			}
			
			
			if(data._supportStatus[0] != null && m_includeSupprotToggle.value == false)
				continue;
			
			m_sellList.Add(idx.Current.Key);
		}
		
		m_numRuneLabel.SetTextScriptArgument(m_sellList.Count);
		
		if(m_sellList.Count == 0)
		{
			m_sellButton.SetEnable(false);
		}
		else
		{
			m_sellButton.SetEnable(true);
		}
	}
	
	public void LumpSellCancel()
	{
		ClosePanel();
	}
	
	public void LumpSellOK()
	{
		int sellGold = 0;
		// Each price is read before its rune is used. The total is then added as gold in one call.
		for(int i=0; i<m_sellList.Count; i++)
		{
			EnhanceRuneSaveData enhanceRuneData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_sellList[i]);
			
			ItemScript script = ScriptManager.Instance.GetItemScript(enhanceRuneData._itemIndex);
			
			sellGold += script._price;
			
			UserInfo.Instance.enhanceRuneData.UseItem(m_sellList[i]);
		}
		
		
		m_sellList.Clear ();
		
		UserInfo.Instance.invenData.ChangeGold(sellGold);
		
		PopupInfo.Instance.SetTextIndexArgument("GainGoldLumpSell", sellGold);
		
		SoundManager.Instance.PlayActionSound("LevelUp");
		TownScene.Instance.m_invenPanel.Refresh();
		ClosePanel ();
	}
}
