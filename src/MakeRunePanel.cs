/*
 * Crafts enhance runes from one BlackRune and 2000 Gold each, costs that are set once in Awake.
 * Refresh enables the single and ten-times buttons from inventory checks. The make methods spend
 * materials, open the matching gain panel with weights 80/15/5 and a 5 support chance, and then
 * refresh.
 */
using UnityEngine;

public class MakeRunePanel : GuiPanel {

	public ItemIcon[]	m_materialItem = new ItemIcon[2];
	public CustomButton m_makeButton;
	public CustomButton m_10makeButton;
	
	public override void	Awake()
	{
		base.Awake();
		
		int runeItemIndex = Util.ChangeFromItemNameToItemIndex("BlackRune");
		int goldItemIndex = Util.ChangeFromItemNameToItemIndex("Gold");
		
		m_materialItem[0].SetIcon(runeItemIndex, 1, null);
		m_materialItem[1].SetIcon(goldItemIndex, 2000, null);
	}
	
	public void		OpenPanel()
	{
		ShowPanel();
		Refresh();
	}
	
	public void		Refresh()
	{
		bool lackAsset = false;
		bool lack10Asset = false;
		for(int i = 0; i < m_materialItem.Length; ++i)
		{
			// The single-cost check also marks each icon as lacking or not.
			if(UserInfo.Instance.invenData.IsHaveItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum) == false)
			{
				m_materialItem[i].LackAsset(true);
				lackAsset = true;
			}
			else
			{
				m_materialItem[i].LackAsset(false);
			}
		}
		
		for(int i = 0; i < m_materialItem.Length; ++i)
		{
			// The ten-times check multiplies each cost by 10, for example 10 BlackRune and 20000
			// Gold. It only affects the button, not the icons.
			if(UserInfo.Instance.invenData.IsHaveItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum*10) == false)
			{
				lack10Asset = true;
			}
		}
		
		if(lackAsset == true)
		{
			m_makeButton.SetEnable(false);
		}
		else
		{
			m_makeButton.SetEnable(true);
		}
		
		if(lack10Asset == true)
		{
			m_10makeButton.SetEnable(false);
		}
		else
		{
			m_10makeButton.SetEnable(true);
		}
	}
	
	public void		MakeRune()
	{
		// The free-space check is skipped while a quest is started. Make10Rune checks free space
		// in every case.
		if(QuestManager.Instance.IsStartQuest() == false && UserInfo.Instance.invenData.IsEnableGainItem(0) == false)
		{
			PopupInfo.Instance.SetTextIndex("NoInvenNum");
			return;
		}
		
		for(int i = 0; i < m_materialItem.Length; ++i)
		{
			UserInfo.Instance.invenData.UseItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum);
		}
		
		LaboratoryPanel.Instance.m_gainEnhanceRunePanel.OpenPanel(80f, 15f, 5f, 5f);
		Refresh();
	}
	
	public void		Make10Rune()
	{
		if(UserInfo.Instance.invenData.IsEnableGainItem(0) == false)
		{
			PopupInfo.Instance.SetTextIndex("NoInvenNum");
			return;
		}
		
		SoundManager.Instance.PlayActionSound("LevelUp");
		
		for(int i = 0; i < m_materialItem.Length; ++i)
		{
			UserInfo.Instance.invenData.UseItem(m_materialItem[i]._itemIndex, m_materialItem[i]._itemNum*10);
		}
		
		LaboratoryPanel.Instance.m_gain10EnhanceRunePanel.OpenPanel(80f, 15f, 5f, 5f);
		Refresh();
	}
}
