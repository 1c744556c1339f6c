/*
 * Variant of the team slot that judges units by current HP instead of the stamina, arbeit or story
 * flags, and skips the per-second stamina check. A unit at 0 HP or below is shown as dead, cannot
 * battle and cannot be selected.
 */
using UnityEngine;

public class StageTeamList2 : StageTeamList
{
	public int m_currHp;

	public UISlider	m_hpSlider;
	public CustomLabel m_hpValueLabel;
	public UISprite m_deadSprite;

	public override void UpdateOneSecond ()
	{
		
	}

	public override void SetTeammateInfo( int unitIndex )
	{
		if( m_clickUnitIcon == null )
		{
			m_clickUnitIcon = new DelegateClickUnitIcon( this.ClickUnitIcon );
		}

		m_unitIndex = unitIndex;

		m_unitIcon.SetTeammateInfo( m_clickUnitIcon, m_unitIndex );
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( unitIndex );

		// IsEnaleBattle and SetSelect check the HP cached here, while ClickUnitIcon reads HP from
		// save data again.
		m_currHp = data.currHp;

		UnitStatus status = Util.CalcStatus( null , TeamIndex.PLAYER, unitIndex, data.level, data.grade );
		// Max HP comes from the unit's status, computed for its level and grade.
		m_hpSlider.value = data.currHp / status.GetStatusValue( StatusIndex.MaxHealthPoint );
		m_hpValueLabel.SetTextArgument( "{0} / {1}", data.currHp, Util.Lower( status.GetStatusValue( StatusIndex.MaxHealthPoint ) ) );

		if( data.currHp <= 0 )
		{
			m_deadSprite.gameObject.SetActive(true);
			m_enableSprite.gameObject.SetActive(true);
		}
		else
		{
			m_deadSprite.gameObject.SetActive(false);
			m_enableSprite.gameObject.SetActive(false);
		}
	}

	public override bool IsEnaleBattle()
	{
		if( m_currHp <= 0 )
			return false;

		return true;
	}

	public override void SetSelect( bool enable )
	{
		if( m_currHp <= 0 )
			return ;

		m_enableSprite.gameObject.SetActive( enable );
	}
	
	public override void ClickUnitIcon( UnitIcon unitIcon )
	{
		UnitSaveData unitData = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( m_unitIndex );

		if( unitData.currHp <= 0 )
			return ;

		StageInfoPanel.Instance.StageTeamListSelect( m_unitIndex );
	}
}
