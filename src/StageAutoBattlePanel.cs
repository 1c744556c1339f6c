/*
 * Lets the player choose how to repeat a stage: plain auto battle, optionally spending all action
 * points, or a cleanup using a number of tickets picked on a slider. The two toggles exclude each
 * other. AutoBattleOK either flags auto battle and starts the stage, or hands the stage and the
 * ticket count to the cleanup panel.
 */
using UnityEngine;

public class StageAutoBattlePanel : GuiPanel 
{
	int m_currStageIndex;

	public UIToggle m_allSpendActionPointToggle;
	public UIToggle m_useCleanupTicketToggle;

	public CustomLabel	m_cleanupTicketLabel;

	public CustomLabel	m_useCleanupTicketLabel;

	public UISlider m_slider;

	public int m_numTicket = 0;

	public void OpenPanel( int stageIndex )
	{
		ShowPanel();

		// Both toggles start off each time the panel opens, and the slider stays hidden until the
		// ticket toggle is turned on.
		m_allSpendActionPointToggle.value = false;
		m_useCleanupTicketToggle.value = false;

		//////////////////////////////
		// infomation
		m_currStageIndex = stageIndex;

		m_cleanupTicketLabel.SetTextScriptArgument( UserInfo.Instance.invenData.cleanUpTicket );

		m_useCleanupTicketLabel.SetText( ""+UserInfo.Instance.invenData.cleanUpTicket );

		// 소탕권이 없거나 이벤트 던전인 경우 체크 할 수 없도록 설정
		if( UserInfo.Instance.invenData.cleanUpTicket == 0 || UserInfo.Instance.stageData.eventDungeonIndex != -1 )
		{
			m_useCleanupTicketToggle.GetComponent<Collider>().enabled = false;
			m_cleanupTicketLabel.color = Color.gray;
		}
		else
		{
			m_useCleanupTicketToggle.GetComponent<Collider>().enabled = true;
			m_cleanupTicketLabel.color = Color.white;
		}
		//////////////////////////////
		// reset
		m_slider.value = 0.0f;
		m_useCleanupTicketLabel.SetText( "0" );
		m_slider.gameObject.SetActive(false);
		//////////////////////////////
	}

	public override void ClosePanel()
	{
		base.ClosePanel();
	}

	// 확인 버튼
	public void AutoBattleOK()
	{
		ClosePanel();

		if( m_useCleanupTicketToggle.value == false )
		{
			UserInfo.Instance.stageData.autoBattleSystem = true;
			UserInfo.Instance.stageData.allSpendActionPoint = m_allSpendActionPointToggle.value;

			StageScript script = ScriptManager.Instance.GetStageScript( m_currStageIndex );

			StageInfoPanel.Instance.StageStart( script );
		}
		else
		{
			TownScene.Instance.m_cleanupPanel.OpenPanel( m_currStageIndex, m_numTicket );
		}
	}

	// 취소 버튼
	public void AutoBattleCancel()
	{
		ClosePanel();
	}

	public void AutoBattleCheck()
	{
		// Turning this on clears the ticket toggle and calls AutoTicketCheck, so the slider is
		// also hidden and reset to zero.
		if( m_allSpendActionPointToggle.value == true )
		{
			m_useCleanupTicketToggle.value = false;
			AutoTicketCheck();
		}
	}

	public void AutoTicketCheck()
	{
		if( m_useCleanupTicketToggle.value == true )
		{
			m_allSpendActionPointToggle.value = false;
			
			m_slider.value = 0.0f;
			m_useCleanupTicketLabel.SetText( "0" );
			m_slider.gameObject.SetActive(true);
		}
		else
		{
			m_slider.value = 0.0f;
			m_useCleanupTicketLabel.SetText( "0" );
			m_slider.gameObject.SetActive(false);
		}
	}

	public void SliderChange()
	{
		// The slider fraction is scaled by the number of tickets owned, e.g. 0.5 with 7 tickets
		// gives Util.Lower(3.5); the result is what AutoBattleOK passes on.
		m_numTicket = Util.Lower( m_slider.value * UserInfo.Instance.invenData.cleanUpTicket );
		m_useCleanupTicketLabel.SetText( ""+m_numTicket );
	}
}
