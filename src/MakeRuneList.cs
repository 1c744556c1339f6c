/*
 * One row of the ten-rune result, showing a rune icon and a sell button. Selling consumes the
 * rune, pays its price and sets _sell, so the bulk sell in Gain10EnhanceRunePanel skips this row.
 * Clicking the icon opens the rune info panel.
 */
using UnityEngine;

public class MakeRuneList : MonoBehaviour 
{
	public ClickEnhanceRuneIcon m_clickruneIcon;
	public EnhanceRuneIcon m_runeIcon;
	public CustomButton m_sellButton;
	
	public bool _sell
	{ get; set; }
	
	public int _arrayIndex
	{ get; set; }
	
	/// <summary>
	/// arrayIndex is the row position. arrayRuneIndex is the key of the rune in the player's rune
	/// data. Setting a rune clears _sell and enables the button again.
	/// </summary>
	public void		SetRuneIcon(int arrayIndex, int arrayRuneIndex)
	{
		if(m_clickruneIcon == null)
		{
			m_clickruneIcon = new ClickEnhanceRuneIcon(ClickRuneIcon);
		}
		
		_arrayIndex = arrayIndex;
		_sell = false;
		m_runeIcon.SetIcon(arrayRuneIndex, m_clickruneIcon);
		m_sellButton.SetEnable(true);
	}
	
	public void		Sell()
	{
		_sell = true;
		
		m_sellButton.SetEnable(false);
		
		UserInfo.Instance.enhanceRuneData.UseItem(m_runeIcon._arrayIndex);		
		ItemScript item = ScriptManager.Instance.GetItemScript(m_runeIcon._itemIndex);
		UserInfo.Instance.invenData.ChangeGold(item._price);
		PopupInfo.Instance.SetTextIndexArgument("SellEnhanceRune", item._price);
		SoundManager.Instance.PlayActionSound("LevelUp");
	}
	
	public void		ClickRuneIcon(EnhanceRuneIcon selectIcon, int arrayIndex)
	{
		// Looks up the rune by the icon's own array index, not by the delegate argument.
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(selectIcon._arrayIndex);
		
		LaboratoryPanel.Instance.m_enhanceRuneInfoPanel.OpenPanel(saveData);
	}
}
