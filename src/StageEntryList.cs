/*
 * Holds one entry slot of the stage team and shows a unit icon whose clicks go to
 * StageInfoPanel.StageEntryListSelect.
 */
using UnityEngine;

public class StageEntryList : FFMonoBehaviour 
{
	public bool  _active	{get;set;}
	public int	 _unitIndex {get;set;}							// 팀원 정보
	public UnitIcon m_unitIcon;
	private DelegateClickUnitIcon	m_clickUnitIcon;

	public GameObject	m_enableSprite;

	public void SetTeammateInfo( int unitIndex )	// 팀원 정보
	{
		_unitIndex = unitIndex;

		// The click delegate is built once and reused on later calls.
		if( m_clickUnitIcon == null )
		{
			m_clickUnitIcon = new DelegateClickUnitIcon( ClickUnitIcon );
		}
		
		m_unitIcon.SetTeammateInfo( m_clickUnitIcon, unitIndex );
	}

	public void Reset()
	{
		m_unitIcon.Reset();
		_unitIndex = 0;

		m_enableSprite.SetActive(false);
	}

	public void SetActive( bool active )
	{
		_active = active;
		gameObject.SetActive(active);
	}

	public void SetEnable( bool enable )
	{
		// The overlay is shown when the entry is disabled, the opposite of the flag.
		m_enableSprite.SetActive(!enable);
	}

	public void ClickUnitIcon( UnitIcon unitIcon )
	{
		// Index 0 marks an empty slot, as left by Reset, and the click is ignored.
		if( unitIcon.unitIndex == 0 )
			return ;

		StageInfoPanel.Instance.StageEntryListSelect( unitIcon.unitIndex );
	}
}
