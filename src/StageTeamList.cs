/*
 * Shows one team member on the stage screen with a stamina bar and three flags: arbeit, story
 * exclusion and lack of stamina. Together these decide whether the unit can enter battle.
 * SetTeammateInfo sets the flags from save data and from the stage in StageInfoPanel, then calls
 * CheckEnableEntry, which also runs every second to update the stamina bar and the lack flag.
 */
using UnityEngine;

public class StageTeamList : FFMonoBehaviour 
{
	private bool m_arbeit = false;
	private bool m_lackStamina = false;
	private bool m_exceptStory = false;

	protected int m_unitIndex;
	protected DelegateClickUnitIcon	m_clickUnitIcon;

	public UnitIcon m_unitIcon;
	public UISlider	m_staminaSlider;
	public CustomLabel m_staminaValueLabel;
	public UISprite	m_enableSprite;
	public GameObject m_lackStaminaObject;
	public GameObject	m_arbeitObject;
	public GameObject			m_exceptStoryObject;

	public override void UpdateOneSecond ()
	{
		CheckEnableEntry();
	}

	private void CheckEnableEntry()
	{
		UnitSaveData teammate = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( m_unitIndex );
		
		// Stamina fraction for the bar, e.g. 30 of 120 gives 0.25.
		m_staminaSlider.value = (float)teammate.currStamina / (float)teammate.maxStamina;
		m_staminaValueLabel.SetTextArgument( "{0} / {1}", teammate.currStamina, teammate.maxStamina );

		// 스테미너가 스테이지 사용 스테미너와 같거나 많으면 활성화
		if ( teammate.currStamina >= StageInfoPanel.Instance.m_stageScript._useStamina )
		{
			LackStamina( false );

			// 전부 활성화 되었는지 확인
			StageInfoPanel.Instance.Refresh();
		}
		else
		{
			LackStamina( true );
		}
	}

	public virtual void SetTeammateInfo( int unitIndex )	// 팀원 정보
	{
		if( m_clickUnitIcon == null )
		{
			m_clickUnitIcon = new DelegateClickUnitIcon( this.ClickUnitIcon );
		}

		m_unitIndex = unitIndex;

		m_unitIcon.SetTeammateInfo( m_clickUnitIcon, unitIndex );

		// StageInfoPanel.Instance.m_stageScript must already be set here, and CheckEnableEntry
		// below needs it too.
		ExceptStory( StageInfoPanel.Instance.m_stageScript.IsExceptStory( unitIndex ) );
		
		if( UserInfo.Instance.arbeitData.IsArbeit( m_unitIndex ) == true )
		{
			SetArbeit( true );
		}
		else
		{
			SetArbeit( false );
		}

		CheckEnableEntry();
	}

	public int unitIndex
	{
		get { return m_unitIndex; }
	}

	public void LackStamina( bool lack )
	{
		m_lackStamina = lack;
		m_lackStaminaObject.SetActive( lack );
	}

	public void SetArbeit( bool arbeit )
	{
		m_arbeit = arbeit;
		m_arbeitObject.SetActive( arbeit );
	}

	public void ExceptStory( bool except )
	{
		m_exceptStory = except;
		m_exceptStoryObject.SetActive( except );
	}

	public bool IsLackStamina()
	{
		return m_lackStamina;
	}
	
	public virtual bool IsEnaleBattle()
	{
		// Any one of the three flags keeps the unit out of battle.
		if ( m_lackStamina == true )
			return false;

		if ( m_arbeit == true || m_exceptStory == true )
			return false;

		return true;
	}

	public virtual void SetSelect( bool enable )
	{
		// A blocked unit ignores the request, so its highlight stays as it was.
		if ( m_arbeit == true )
			return ;

		if ( m_lackStamina == true )
			return ;

		if ( m_exceptStory )
			return ;

		m_enableSprite.gameObject.SetActive( enable );
	}
	
	public virtual void ClickUnitIcon( UnitIcon unitIcon )
	{
		// Sends the index held by this slot's own icon, not the one from the icon passed in.
		StageInfoPanel.Instance.StageTeamListSelect( m_unitIcon.unitIndex );
	}
}
