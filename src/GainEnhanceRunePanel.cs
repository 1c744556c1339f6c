/*
 * Shows a newly gained rune and adds it to the user's rune data. m_arrayIndex keeps the new rune's
 * key so SellEnhanceRune can sell it straight away. One overload rolls grade and stats from
 * chances, one builds a rune from given stats and grade, and one takes a finished rune such as a
 * composite result. Each ends in SetInfo, which fills the icon, name and stat grid and plays a
 * sound.
 */
using UnityEngine;

public class GainEnhanceRunePanel : GuiPanel {
	
	int m_arrayIndex = -1;
	
	public EnhanceRuneIcon m_gainItem;

	public CustomLabel m_gainLabel;
	
	public EnhanceRuneStatusGrid m_enhanceInfoGrid;
	
	/// <summary>
	/// The main stat is always random. A support stat is added only when the addSupport chance
	/// succeeds.
	/// </summary>
	public void OpenPanel(float normalChance, float highChance, float highestChance, float addSupport)
	{
		ShowPanel ();
		
		
		EnhanceStatusIndex mainStatIndex = EnhanceStatusIndex.None;
		mainStatIndex = Util.GetRandomEnhanceStatus();
		

		EnhanceStatusIndex supportStatIndex = EnhanceStatusIndex.None;
		if(Util.IsSuccessChance(addSupport))
		{
			supportStatIndex = Util.GetRandomEnhanceStatus();

			SoundManager.Instance.PlayActionSound("Evolution_1");
		}
		
		// Grade is chosen by where one roll lands across the three chances laid end to end. With
		// 70, 25 and 5 the roll falls between 0 and 100, and 72 gives High. The chances need not
		// sum to 100.
		float randomValue = Util.GetRandomFloatValue(0, normalChance+highChance+highestChance);
		
		int itemIndex = 0;
		ItemGrade grade = ItemGrade.None;
		
		if(randomValue < normalChance)
		{
			itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune1");
			grade = ItemGrade.Normal;
		}
		else if(randomValue < normalChance+highChance)
		{
			itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune2");
			grade = ItemGrade.High;
		}
		else
		{
			itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune3");
			grade = ItemGrade.Highest;
			
			SoundManager.Instance.PlayActionSound("Evolution_0");
		}
		
		AddEnhanceRuneItem (itemIndex, mainStatIndex, supportStatIndex, grade);
	}
	
	public void OpenPanel(EnhanceStatusIndex statIndex, EnhanceStatusIndex supportIndex, ItemGrade itemGrade)
	{
		ShowPanel ();
		
		int itemIndex = 0;
		
		bool isUnique = false;
		int level = 0;

		// Unique is stored as a Highest rune at level 10 and always receives a random support
		// stat, replacing any that was passed in.
		if(itemGrade == ItemGrade.Unique)
		{
			itemGrade = ItemGrade.Highest;
			itemIndex = Util.GetEnhanceRuneItemIndexByGrade(ItemGrade.Highest);
			
			isUnique = true;
			level = 10;
			
		}
		else
		{
			itemIndex = Util.GetEnhanceRuneItemIndexByGrade(itemGrade);
		}
		
		
		if(isUnique)
		{
			supportIndex = Util.GetRandomEnhanceStatus();
			SoundManager.Instance.PlayActionSound("Evolution_1");
		}

		// A rune still without a support stat gets one if IsSuccessChance(10) succeeds.
		if(supportIndex == EnhanceStatusIndex.None)
		{
			if(Util.IsSuccessChance(10))
			{
				supportIndex = Util.GetRandomEnhanceStatus();
				SoundManager.Instance.PlayActionSound("Evolution_1");
			}
		}
		
		AddEnhanceRuneItem (itemIndex, statIndex, supportIndex, itemGrade, level);
	}
	
	public void OpenPanel(EnhanceRuneSaveData saveData)
	{
		ShowPanel ();
		
		m_arrayIndex = UserInfo.Instance.enhanceRuneData.AddEnhanceRune(saveData);
		
		SetInfo(saveData);

	}
	
	public void AddEnhanceRuneItem(int itemIndex, EnhanceStatusIndex mainStatus, EnhanceStatusIndex supportIndex, ItemGrade itemGrade, int level = 0)
	{
		// While a quest is started, the grade is forced to Normal; the item index passed in is
		// kept.
		if(QuestManager.Instance.IsStartQuest())
		{
			itemGrade = ItemGrade.Normal;
		}
		
		m_arrayIndex = UserInfo.Instance.enhanceRuneData.AddEnhanceRune(itemIndex, mainStatus, supportIndex, itemGrade, level);

		EnhanceRuneSaveData data = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_arrayIndex);
		
		SetInfo(data);
	}
	
	public void SetInfo(EnhanceRuneSaveData runeData)
	{
		ItemScript itemScript = ScriptManager.Instance.GetItemScript(runeData._itemIndex);
		m_gainLabel.SetTextScriptArgument(itemScript._itemName);
		
		m_gainItem.SetIcon(runeData, null);
		
		m_enhanceInfoGrid.SetEnhanceStatus(runeData);
		
		SoundManager.Instance.PlayActionSound("QuestComplete");
		
	}
	
	
	
	public override void ClosePanel()
	{
		base.ClosePanel ();
	}
	
	public void GainEnhanceRuneOK()
	{
		ClosePanel ();
		
	}
	public void SellEnhanceRune()
	{
		// The panel closes first. If UseItem fails, nothing is paid; otherwise the gold comes from
		// the displayed icon's item price.
		ClosePanel ();
		
		if(!UserInfo.Instance.enhanceRuneData.UseItem(m_arrayIndex))
			return;
		
		ItemScript ItemScr = ScriptManager.Instance.GetItemScript(m_gainItem._itemIndex);

		UserInfo.Instance.invenData.ChangeGold(ItemScr._price);
		
		PopupInfo.Instance.SetTextIndexArgument("SellEnhanceRune", (int)ItemScr._price);
		
		SoundManager.Instance.PlayActionSound("LevelUp");
	}
}
