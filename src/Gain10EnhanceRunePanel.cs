/*
 * Creates ten random enhance runes at once, adds each to the player's rune data immediately, and
 * shows each in one MakeRuneList row. AllSellEnhanceRune then consumes every row not already sold
 * on its own and pays the total price in one gold change.
 */
using UnityEngine;

public class Gain10EnhanceRunePanel : GuiPanel
{
	public MakeRuneList[]	m_makeRuneList = new MakeRuneList[10];
	
	public void		OpenPanel(float normalChance, float highChance, float highestChance, float addSupport)
	{
		ShowPanel();
		
		for(int i = 0; i < m_makeRuneList.Length; ++i)
		{
			EnhanceStatusIndex mainStatus = Util.GetRandomEnhanceStatus();
			EnhanceStatusIndex supportState = EnhanceStatusIndex.None;
			// Each rune gets a random support status with probability addSupport.
			if(Util.IsSuccessChance(addSupport) == true)
			{
				supportState = Util.GetRandomEnhanceStatus();
			}
			
			// This is a weighted roll over the sum of the three chances. With 80/15/5, a roll of
			// 82.5 is not below 80 but is below 95, so it gives High; a roll of 97 gives Highest.
			float randChance = Util.GetRandomFloatValue(0.0f, normalChance + highChance + highestChance);
			
			int itemIndex = 0;
			ItemGrade	grade = ItemGrade.None;
			
			if(randChance < normalChance)
			{
				itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune1");
				grade = ItemGrade.Normal;
			}
			else if(randChance < normalChance + highChance)
			{
				itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune2");
				grade = ItemGrade.High;
			}
			else
			{
				itemIndex = Util.ChangeFromItemNameToItemIndex("EnhanceRune3");
				grade = ItemGrade.Highest;
			}
			
			int arrayIndex = UserInfo.Instance.enhanceRuneData.AddEnhanceRune(
				itemIndex, mainStatus, supportState , grade, 0);
			
			m_makeRuneList[i].SetRuneIcon(i, arrayIndex);
		}
	}
	public override void 	ClosePanel()
	{
		base.ClosePanel();
	}
	
	public void		GainEnhanceRuneOK()
	{
		ClosePanel();
	}
	
	public void		AllSellEnhanceRune()
	{
		ClosePanel();
		
		int sellPrice = 0;
		
		for(int i = 0; i < m_makeRuneList.Length; ++i)
		{
			// Rows already sold through MakeRuneList.Sell are skipped so they are not consumed or
			// paid twice.
			if(m_makeRuneList[i]._sell == true)
				continue;
			
			UserInfo.Instance.enhanceRuneData.UseItem(m_makeRuneList[i].m_runeIcon._arrayIndex);		
			ItemScript item = ScriptManager.Instance.GetItemScript(m_makeRuneList[i].m_runeIcon._itemIndex);
			
			sellPrice += item._price;
		}
		
		UserInfo.Instance.invenData.ChangeGold(sellPrice);
		PopupInfo.Instance.SetTextIndexArgument("SellEnhanceRune", sellPrice);
		SoundManager.Instance.PlayActionSound("LevelUp");
	}
}
