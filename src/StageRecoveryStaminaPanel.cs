/*
 * Offers to restore one unit's stamina in exchange for crystals. Process runs on open and then
 * every second while a unit is set; it reads the stamina timer's time to full and prices it.
 * ClosePanel sets the unit index to 0, which stops the per-second refresh.
 */
using UnityEngine;

public class StageRecoveryStaminaPanel : GuiPanel 
{
	// 회복 할 스테미너 소모하는 크리스탈 계산 : 90초당 1회복 : 5400 초당 1 크리스탈
	int m_unitIndex;
	int m_calcCrystal;

	public UnitIcon		m_unitIcon;
	public CustomLabel	m_staminaValueLabel;
	public UISlider		m_staminaSlider;
	public CustomLabel	m_calcStaminaTimeLabel;
	public CustomLabel	m_calcCrystalLabel;

	public override void UpdateOneSecond ()
	{
		if( m_unitIndex == 0 )
			return ;

		Process();
	}

	public void OpenPanel( int unitIndex )
	{
		ShowPanel();

		m_unitIndex = unitIndex;

		m_unitIcon.SetTeammateInfo( null, unitIndex );

		Process();
	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		m_unitIndex = 0;
	}
	
	void Process()
	{
		UnitSaveData data = UserInfo.Instance.teamData.GetTeamMateByUnitIndex( m_unitIndex );
		
		m_staminaValueLabel.SetText( string.Format("{0} / {1}", data.currStamina, data.maxStamina) );
		
		float ratio = (float)data.currStamina / (float)data.maxStamina;
		m_staminaSlider.value = ratio;

		int remindTime = TimerManager.Instance.GetStaminaTimer( m_unitIndex ).GetMaxTime().totalSeconds;

		// Each started block of 5400 seconds costs one crystal, e.g. 220 s costs 1 and 5400 s
		// costs 2; when nothing is left to recover, the cost drops to 0.
		m_calcCrystal = (int)( remindTime / 5400f ) + 1;

		if ( remindTime != 0 )
		{	
			// The cost is shown in red when the crystals on hand fall short.
			if ( UserInfo.Instance.invenData.crystal >= m_calcCrystal )
			{
				m_calcCrystalLabel.color = Color.white;
			}
			else
			{
				m_calcCrystalLabel.color = Color.red;
			}
		}
		else
		{
			m_calcCrystal = 0;
		}
		
		m_calcStaminaTimeLabel.SetTextScriptArgument( remindTime );
		m_calcCrystalLabel.SetTextScriptArgument( m_calcCrystal );
	}
	
	public void RecoveryOK()
	{
		// When crystals fall short, a popup is shown and nothing is spent.
		if( UserInfo.Instance.invenData.crystal < m_calcCrystal )
		{
			PopupInfo.Instance.SetTextIndex( "LackAssets" );
			return ;
		}

		SoundManager.Instance.PlayActionSound( "LevelUp" );

		UserInfo.Instance.invenData.ChangeCrystal( -m_calcCrystal );
		UserInfo.Instance.teamData.RecoveryStamina( m_unitIndex, 100 );
		ClosePanel();
	}
	
	public void RecoveryCancel()
	{
		ClosePanel();
	}
}
