/*
 * Fills one label per main and support stat of a rune with the stat name, its level, its value
 * from Util.CalcEnhanceValue and a unit suffix. Empty stat slots hide their labels, and the grid
 * is repositioned to close the gaps. Each label array must be at least as long as the matching
 * stat array.
 */
using UnityEngine;

public class EnhanceRuneStatusGrid : MonoBehaviour 
{
	public UIGrid	m_enhanceDetailGrid;
	public CustomLabel[] m_enhanceDetailMainLabel = new CustomLabel[5];
	public CustomLabel[] m_enhanceDetailSupportLabel = new CustomLabel[5];

	public void SetEnhanceStatus(EnhanceRuneSaveData saveData)
	{
		for(int i = 0; i < saveData._mainStatus.Length; ++i)
		{
			if(saveData._mainStatus[i] == null)
			{
				m_enhanceDetailMainLabel[i].SetActive(false);
			}
			else
			{
				m_enhanceDetailMainLabel[i].SetActive(true);
				float value = Util.CalcEnhanceValue(saveData._itemGrade, saveData._mainStatus[i]._status, saveData._mainStatus[i]._level);
				int level = saveData._mainStatus[i]._level;
				// Physical and magical defence show a plain number; every other stat gets a "%"
				// suffix.
				switch(saveData._mainStatus[i]._status)
				{
					case EnhanceStatusIndex.PhysicalDefence:
					case EnhanceStatusIndex.MagicalDefence:	
						m_enhanceDetailMainLabel[i].SetTextScriptArgument(new object[]{Util.StatusIndexToString(saveData._mainStatus[i]._status), level, value, string.Empty});
						break;
						
					default:
						m_enhanceDetailMainLabel[i].SetTextScriptArgument(new object[]{Util.StatusIndexToString(saveData._mainStatus[i]._status), level, value, "%"});
						break;
				}
			}
		}
		
		for(int i = 0; i < saveData._supportStatus.Length; ++i)
		{
			if(saveData._supportStatus[i] == null)
			{
				m_enhanceDetailSupportLabel[i].SetActive(false);
			}
			else
			{
				m_enhanceDetailSupportLabel[i].SetActive(true);
				float value = Util.CalcEnhanceValue(saveData._itemGrade, saveData._supportStatus[i]._status, saveData._supportStatus[i]._level);
				switch(saveData._supportStatus[i]._status)
				{
					case EnhanceStatusIndex.PhysicalDefence:
					case EnhanceStatusIndex.MagicalDefence:	
						m_enhanceDetailSupportLabel[i].SetTextScriptArgument(new object[]{Util.StatusIndexToString(saveData._supportStatus[i]._status), saveData._supportStatus[i]._level, value, string.Empty});
						break;
						
					default:
						m_enhanceDetailSupportLabel[i].SetTextScriptArgument(new object[]{Util.StatusIndexToString(saveData._supportStatus[i]._status), saveData._supportStatus[i]._level, value, "%"});
						break;
				}
			}
		}
		
		// Repositions after visibility changes so that hidden labels leave no gaps.
		m_enhanceDetailGrid.Reposition();
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
