/*
 * Raises the level of one enhance rune below level 10 at a time. OpenPanel fills the grid with
 * non-composite runes below level 10. Clicking one selects it, and RefreshRuneInfo works out cost,
 * material rune and success chance from grade and level. RuneStrengthenOK spends materials and
 * decides the outcome up front. Update then animates the slider in steps of 5 until it reaches the
 * target, and EndEffect applies the level-up or counts a failure. While m_endEffect is false, new
 * selections are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrengthenRunePanel : GuiPanel
{
	/// <summary>
	/// The grid icon currently marked selected. It is deselected when the panel closes.
	/// </summary>
	private EnhanceRuneIcon	m_currIcon = null;
	/// <summary>
	/// Key of the selected rune. It is kept between clicks so the fail bonus resets only when a
	/// different rune is picked.
	/// </summary>
	private int	m_arrayIndex;
	public GameObject m_strengthenObject;
	public GameObject m_strengthenExplainObject;
	
	private ClickEnhanceRuneIcon m_clickIcon = null;
	
	public EnhanceRuneIcon m_currItem;
	public ItemIcon m_materialRune;
	public ItemIcon m_materialGold;
	public UIGrid m_enhanceRuneGrid;
	public UIPanel m_dragPanel;
	public CustomLabel m_strengthenLabel;
	
	public CustomButton m_strengthenButton;
	/// <summary>
	/// Current slider position in percent during the animation. m_effectChanceValue is the target:
	/// 100 means success, lower means failure.
	/// </summary>
	private int m_currChanceValue;
	private float m_successChanceValue;
	private int m_effectChanceValue;
	
	public UISlider m_strengthenSlider;
	public UISprite m_limitClickSprite;
	
	public EnhanceRuneStatusGrid m_statusGrid;
	/// <summary>
	/// Consecutive failures on the current rune, which raise the success chance. It resets on
	/// success, on choosing another rune, and on OpenPanel.
	/// </summary>
	private int m_failBonus = 0;
	
	private bool m_endEffect = true;
	
	public void		OpenPanel()
	{
		ShowPanel();
		
		if(m_clickIcon == null)
		{
			m_clickIcon = new ClickEnhanceRuneIcon(EnhanceStrengthenClick);
		}
		
		Util.ResetDragPanelPosition(m_dragPanel);
		SettingEnhanceRuneList(m_enhanceRuneGrid, m_clickIcon);
		
		m_strengthenObject.SetActive(false);
		m_strengthenButton.SetEnable(false);
		
		m_failBonus = 0;
	}
	
	public override void 	ClosePanel()
	{
		base.ClosePanel();
		Util.RemoveGridChild(m_enhanceRuneGrid);
		
		if(m_currIcon != null)
		{
			m_currIcon._select = false;
		}
		m_currIcon = null;
	}
	
	public void		Update()
	{
		if(m_endEffect == true)
			return;
	
		// Each frame shows the value and then tests it. With a target of 40, the frames show 0, 5,
		// up to 40, and EndEffect runs on the frame that shows 0.4.
		m_strengthenSlider.value = m_currChanceValue / 100.0f;
		
		if(m_currChanceValue >= m_effectChanceValue)
		{
			m_endEffect = true;
			EndEffect();
		}
		m_currChanceValue += 5;
	}
	
	public void		EnhanceStrengthenClick(EnhanceRuneIcon selectIcon, int arrayIndex)
	{
		// Clicks are ignored while the animation runs. Runes with a second main status are refused
		// with EnhanceError1.
		if(m_endEffect == false)
			return;
		
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
		
		if(saveData._mainStatus[1] != null)
		{
			PopupInfo.Instance.SetTextIndex("EnhanceError1");
			return;
		}
		
		if(m_currIcon != null)
		{
			m_currIcon._select = false; //해제.
		}
		m_currIcon = selectIcon;
		m_currIcon._select = true; //선택.
		
		if(m_arrayIndex != arrayIndex)
			m_failBonus = 0;
		m_arrayIndex = arrayIndex;
		
		RefreshRuneInfo();
	}
	
	public void		RuneStrengthenOK()
	{
		m_endEffect = false;
		
		UserInfo.Instance.invenData.UseItem(m_materialGold._itemIndex, m_materialGold._itemNum);
		UserInfo.Instance.invenData.UseItem(m_materialRune._itemIndex, m_materialRune._itemNum);
		
		m_strengthenSlider.value = 0;
		m_currChanceValue = 0;
		
		// The result is decided before the animation. On success the slider stops at 100; on
		// failure it stops at the value from GetRandomIntValue(30, 90), which is below 100.
		if(Util.IsSuccessChance(m_successChanceValue)== true)
		{
			m_effectChanceValue = 100;
		}
		else
		{ 
			m_effectChanceValue = Util.GetRandomIntValue(30, 90);
		}
		
		// While a quest is started, every attempt succeeds.
		if(QuestManager.Instance.IsStartQuest())
		{
			m_effectChanceValue = 100;
		}		
		// The click-blocking sprite stays up until EndEffect hides it.
		m_limitClickSprite.gameObject.SetActive(true);
	}
	
	public void		EndEffect()
	{
		// The outcome is read back from the target: anything below 100 is a failure.
		if(m_effectChanceValue < 100)
		{
			SoundManager.Instance.PlayActionSound("EnhanceFail");
			m_failBonus++;
		}
		else
		{
			SoundManager.Instance.PlayActionSound("Evolution_0");
			UserInfo.Instance.enhanceRuneData.EnhanceRuneLevelUp(m_arrayIndex);
			m_failBonus = 0;
		}
		m_limitClickSprite.gameObject.SetActive(false);
		RefreshRuneInfo();
	}
	
	public void		RefreshRuneInfo()
	{
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(m_arrayIndex);
		
		// Re-sets the matching grid icon so it shows the rune's new state.
		for(int i = 0; i < m_enhanceRuneGrid.transform.childCount; ++i)
		{
			EnhanceRuneIcon icon = m_enhanceRuneGrid.GetChild(i).GetComponent<EnhanceRuneIcon>();
			if(icon._arrayIndex != m_arrayIndex)
				continue;
			
			icon.SetIcon(m_arrayIndex, m_clickIcon);
		}
		
		m_strengthenObject.SetActive(true);
		m_currItem.SetIcon(saveData, null);
		
		m_statusGrid.SetEnhanceStatus(saveData);
		
		int materialRuneIndex = 0;
		
		int currLevel = saveData._mainStatus[0]._level;
		int additionalStat = 1;
		// Soul cost is a base times (level+1), and the 400 base is replaced in every branch.
		// Normal uses 200, chance 94−6L+30F. High uses 560, chance 92−8L+20F. Highest uses 1200,
		// chance 91−9L+10F. For example, High at level 4 after one failure costs 560×5=2800 with
		// 92−32+20=80.
		int materialGoldCount = 400 * (currLevel + 1); 
		int currFailBonus = 0;
		
		switch(saveData._itemGrade)
		{
		case ItemGrade.High:
			materialGoldCount = 560 * (currLevel + 1);
			currFailBonus = m_failBonus * 20;
			additionalStat *= 2;
			m_successChanceValue = 92 - currLevel*8 + currFailBonus;
			break;
		case ItemGrade.Highest:
			materialGoldCount = 1200 * (currLevel + 1);
			currFailBonus = m_failBonus * 10;
			additionalStat *= 3;
			m_successChanceValue = 91 - currLevel*9 + currFailBonus;
			break;
		default:
			materialGoldCount = 200 * (currLevel + 1);
			currFailBonus = m_failBonus * 30;
			m_successChanceValue = 94 - currLevel*6 + currFailBonus;
			break;
		}
		
		
		// The material rune steps up with level. For example, Normal uses BlackRune at levels 0 to
		// 4, BlueRune at 5 to 8, and GreenRune from 9. A grade not listed leaves the index at 0.
		switch(saveData._itemGrade)
		{
		case ItemGrade.Normal:
			if(currLevel < 5)
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("BlackRune");
			}
			else if(currLevel < 9)
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("BlueRune");
			}
			else
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
			}
			break;
		case ItemGrade.High:
			if(currLevel < 3)
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("BlackRune");
			}
			else if(currLevel < 6)
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("BlueRune");
			}
			else if(currLevel < 9)
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
			}
			else
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
			}
		
			break;
		case ItemGrade.Highest:
			if(currLevel < 2)
			{		
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("BlueRune");
			}
			else if(currLevel < 5)
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("GreenRune");
			}
			else if(currLevel < 8)
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("RedRune");
			}
			else
			{
				materialRuneIndex = Util.ChangeFromItemNameToItemIndex("GoldRune");
			}
		
			break;
		}
		
		// At level 10 the explanation is hidden, and the button is disabled further down even if
		// materials are present.
		if(saveData._mainStatus[0]._level == 10)
		{
			m_strengthenExplainObject.SetActive(false);
		}
		else
		{
			m_strengthenExplainObject.SetActive(true);
		}
		
		//필요한 아이템 판별.
		m_materialGold.SetIcon(Util.ChangeFromItemNameToItemIndex("Soul"), materialGoldCount, null);
		m_materialRune.SetIcon(materialRuneIndex, 1, null);
		bool lackAsset = false;
		
		if(UserInfo.Instance.invenData.IsHaveItem(m_materialGold._itemIndex, m_materialGold._itemNum) == false)
		{
			m_materialGold.LackAsset(true);
			lackAsset = true;
		}
		else
		{		
			m_materialGold.LackAsset(false);
		}
		
		if(UserInfo.Instance.invenData.IsHaveItem(m_materialRune._itemIndex, m_materialRune._itemNum) == false)
		{
			m_materialRune.LackAsset(true);
			lackAsset = true;
		}
		else
		{
			m_materialRune.LackAsset(false);
		}
		
		if(lackAsset == true)
		{
			m_strengthenButton.SetEnable(false);
		}
		else
		{
			m_strengthenButton.SetEnable(true);
		}
		
		//더이상 강화할수 없는 상태일때, 강화버튼 비활성화.
		if(saveData._mainStatus[0]._level == 10)
		{
			m_strengthenButton.SetEnable(false);
		}
		
		// The label receives the level, the computed chance and the fail bonus share of that
		// chance.
		m_strengthenLabel.SetTextScriptArgument(currLevel, m_successChanceValue, currFailBonus);
	}
	
	/// <summary>
	/// Same bucketing and icon creation as in EvolutionRunePanel, except this grid keeps only runes
	/// below level 10.
	/// </summary>
	public void		SettingEnhanceRuneList(UIGrid grid, ClickEnhanceRuneIcon delegateClickIcon)
	{
		SortedDictionary<string, List<int>>[]	indexList = new SortedDictionary<string, List<int>>[3];
		
		for(int i = 0; i < indexList.Length; ++i)
		{
			if(indexList[i] == null)
			{
				indexList[i] = new SortedDictionary<string, List<int>>();
			}
		}
		
		//아이템 정리.
		foreach(KeyValuePair<int, EnhanceRuneSaveData> item in UserInfo.Instance.enhanceRuneData.GetEnhanceRuneList())
		{
			EnhanceRuneSaveData saveData = item.Value;
			
			if(saveData.IsComposite())
				continue;
			
			// Level-10 runes are left out because they cannot be raised further.
			if(saveData.IsLevelTen() == true)
				continue;
			
			string name = Util.StatusIndexToString(saveData._mainStatus[0]._status);
			if(!indexList[((int)saveData._itemGrade) - 1].ContainsKey(name))
			{
				List<int> itemArray = new List<int>();
				indexList[((int)saveData._itemGrade) - 1].Add(name, itemArray);
			}
			
			indexList[((int)saveData._itemGrade) - 1][name].Add(item.Key);
		}
		
		//아이템 생성.
		for(int i = indexList.Length-1; i >= 0; --i)
		{
			foreach(KeyValuePair<string, List<int>> item in indexList[i])
			{
				for(int j = 0; j < item.Value.Count; ++j)
				{
					GameObject goInvenicon = ResourceManager.Instance.ClonePrefab("EnhanceRuneIcon");
					EnhanceRuneIcon icon = goInvenicon.GetComponent<EnhanceRuneIcon>();
					icon.SetIcon(item.Value[j], delegateClickIcon);
					Util.AddGridChild(goInvenicon, grid);
				}
			}
		}

		//다쓴 정보 해제.
		for(int j = 0; j < indexList.Length; ++j)
		{
			foreach(KeyValuePair<string, List<int>> item in indexList[j])
			{
				for(int i = 0; i < item.Value.Count; ++i)
				{
					item.Value.Clear();
				}
			}
			
			indexList[j].Clear();
			indexList[j] = null;
		}
		
		indexList = null;
		grid.repositionNow = true;
	}
}
