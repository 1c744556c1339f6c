/*
 * One rune icon in a grid. SetIcon fills it from rune save data: sprite, lock and plus marks,
 * total level and stat name. Clicks go to the stored delegate with the icon's array index. Reset
 * turns it into an empty "Plus" slot that ignores clicks.
 */
using UnityEngine;

public class EnhanceRuneIcon : FFMonoBehaviour 
{
	bool					m_select;
	public int 				_itemIndex		{ get; set; }
	public int				_arrayIndex		{ get; set; }
	ClickEnhanceRuneIcon	m_clickIcon;

	public CustomButton		m_clickButton;
	public UISprite			m_itemIconSprite;
	public UISprite			m_plusSprite;
	public UISprite			m_lockSprite;
	public UISprite			m_maxSprite;
	public UISprite			m_selectSprite;
	public CustomLabel 		m_nameLabel;
	public CustomLabel 		m_levelLabel;

	public void SetIcon(int arrayIndex, ClickEnhanceRuneIcon clickIcon)
	{
		m_clickIcon = clickIcon;
	
		// Only this overload records _arrayIndex; the data overload leaves it as it was.
		this._arrayIndex = arrayIndex;
		EnhanceRuneSaveData saveData = UserInfo.Instance.enhanceRuneData.GetEnhanceRuneSaveData(arrayIndex);
		_itemIndex = saveData._itemIndex;

		ItemScript itemScript = ScriptManager.Instance.GetItemScript(saveData._itemIndex);
		m_itemIconSprite.spriteName = string.Format("{0}", itemScript._icon);
		
		// 잠금
		if(saveData._mainStatus[1] != null)
		{
			m_lockSprite.gameObject.SetActive(true);
		}
		else
		{
			m_lockSprite.gameObject.SetActive(false);
		}
		
		// 플러스
		if(saveData._supportStatus[0] != null)
		{
			m_plusSprite.gameObject.SetActive(true);
		}
		else
		{
			m_plusSprite.gameObject.SetActive(false);
		}
		
		// Level is the sum of the filled main stat levels: levels 3 and 2 give "+5".
		int level = 0;
		for(int i = 0; i < saveData._mainStatus.Length; ++i)
		{
			if(saveData._mainStatus[i] == null)
			{
				continue;
			}
			level += saveData._mainStatus[i]._level;
		}

		m_levelLabel.SetText(string.Format("+{0}", level.ToString()));
		// The first main stat must be non-null, since it supplies the name.
		m_nameLabel.SetText(Util.StatusIndexToString(saveData._mainStatus[0]._status));
		m_clickButton.m_text.SetText(string.Empty);
	}

	public void SetIcon(EnhanceRuneSaveData runeData, ClickEnhanceRuneIcon clickIcon)
	{
		m_clickIcon = clickIcon;
		_itemIndex = runeData._itemIndex;
		ItemScript itemScript = ScriptManager.Instance.GetItemScript(runeData._itemIndex);
		m_itemIconSprite.spriteName = string.Format("{0}", itemScript._icon);
		
		// 잠금
		if(runeData._mainStatus[1] != null)
		{
			m_lockSprite.gameObject.SetActive(true);
		}
		else
		{
			m_lockSprite.gameObject.SetActive(false);
		}
		
		// 플러스
		if(runeData._supportStatus[0] != null)
		{
			m_plusSprite.gameObject.SetActive(true);
		}
		else
		{
			m_plusSprite.gameObject.SetActive(false);
		}
		
		int level = 0;
		for(int i = 0; i < runeData._mainStatus.Length; ++i)
		{
			if(runeData._mainStatus[i] == null)
			{
				continue;
			}
			level += runeData._mainStatus[i]._level;
		}
		
		m_levelLabel.SetText(string.Format("+{0}", level.ToString()));
		m_nameLabel.SetText(Util.StatusIndexToString(runeData._mainStatus[0]._status));
		m_clickButton.m_text.SetText(string.Empty);
	}
	
	public void Reset()
	{
		m_clickIcon = null;
		// -1 marks the slot as empty; IsSetting tests for it.
		_arrayIndex = -1;
		_itemIndex = 0;
		m_itemIconSprite.spriteName = "Plus";
		m_lockSprite.gameObject.SetActive(false);
		m_plusSprite.gameObject.SetActive(false);
		m_nameLabel.SetText(string.Empty);
		m_clickButton.m_text.SetText(string.Empty);
		m_levelLabel.SetText(string.Empty);
	}

	public void EnhanceRuneIconClick()
	{
		if(m_clickIcon == null)
		{
			return;
		}
		
		// The delegate receives this icon and its array index, so the handler can highlight it.
		m_clickIcon(this, _arrayIndex);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
	
	public bool IsSetting()
	{
		if(_arrayIndex == -1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Setting this also shows or hides the selection sprite.
	/// </summary>
	public bool _select
	{
		get { return m_select;}
		set
		{
			m_select = value;
			if(value)
			{
				m_selectSprite.gameObject.SetActive(true);
			}
			else
			{
				m_selectSprite.gameObject.SetActive(false);
			}
		}
	}
}
