/*
 * Shows the turn unit's name, HP, MP, shield, stats and a row of skill buttons during battle, and
 * passes skill choices on to that unit. OpenPanel captures BattleScene's turn unit as m_owner and
 * builds the buttons, and later refreshes reuse that owner. Update redraws the owner and target
 * panels once whenever updateBattleInfo is set. m_selectButton tracks the highlighted button so
 * that choosing a new one clears the old highlight. Both ClickSkillButton overloads end by calling
 * ClickSkill on the turn unit, and the static instance set in Awake lets AI scripts press buttons
 * by slot index.
 */
using UnityEngine;

public class BattleInfoPanel : GuiPanel
{
  /// <summary>
  /// Assigned in Awake, so Instance stays null until this panel has awakened.
  /// </summary>
  static BattleInfoPanel instance;

  SkillButtonInfo m_selectButton;

  /// <summary>
  /// Set only in OpenPanel; every refresh method returns early while it is null.
  /// </summary>
  Unit m_owner;

  public DetailSkillInfoListPanel m_detailSkillPanel;
  public DetailStatusPanel m_statDetailPanel;

  public UIPanel m_playerPanel;
  public CustomLabel m_playerNameLabel;

  public CustomLabel m_playerHpLabel;
  public UISlider m_playerHpSlider;

  public CustomLabel m_playerMpLabel;
  public UISlider m_playerMpSlider;
  
  public CustomLabel m_playerShieldLabel;
  public UISlider m_playerShieldSlider;

  public StatInfoGrid m_playerGrid;  

  public UIGrid m_playerSkillGrid;
  public UIPanel m_playerSkillPanel;

  public BattleInfoTargetPanel m_targetPanel;

  public static BattleInfoPanel Instance
  {
    get{ return instance; }
  }

  /// <summary>
  /// One-shot redraw request: Update clears it and then refreshes the owner and target panels.
  /// </summary>
  public bool updateBattleInfo
  {
    get; set;
  }

  public override void Awake()
  {
    base.Awake();
    instance = this;

    m_noBlockButton = false;

    // The panel starts inactive until ShowPanel is called from OpenPanel.
    gameObject.SetActive( false );
  }

  public void Update()
  {    
    if( updateBattleInfo )
    {
      // Cleared before refreshing, so one request gives exactly one redraw.
      updateBattleInfo = false;

      RefreshOwner();
      m_targetPanel.RefreshTarget();
    }
  }

  public void OpenPanel()
  {
    ShowPanel();
    
    // The owner is captured before the refresh calls because both of them return early on a null
    // owner.
    m_owner = BattleScene.Instance.turnUnit;
    RefreshSkillInfo();
    RefreshOwner();

    // The target panel stays hidden until SetTarget or SetSkillTarget opens it.
    m_targetPanel.gameObject.SetActive( false );
  }

  public override void ClosePanel()
  {
    base.ClosePanel();

    // Removing the buttons here lets the next OpenPanel rebuild them without duplicates.
    Util.RemoveGridChild( m_playerSkillGrid );

    m_targetPanel.gameObject.SetActive( false );
  }

  public void RefreshSkillInfo()
  {
    if( m_owner == null )
      return;

    // Clearing the grid and resetting the scroll position first stops buttons from a previous
    // owner piling up.
    Util.RemoveGridChild( m_playerSkillGrid );
    Util.ResetDragPanelPosition( m_playerSkillPanel );
    // Empty slots and passive skills get no button, so the grid follows slot order but can skip
    // slots.
    for( SkillSlotIndex i = SkillSlotIndex.Attack; i < SkillSlotIndex.Max; ++i )
    {
      SkillInfo info = m_owner.unitStatus.GetSkillInfoBySlotIndex( i );
      if( info == null )
        continue;

			if( info.GetSkillScript()._passiveSkill )
				continue;

      GameObject go = ResourceManager.Instance.ClonePrefab( "SkillButtonInfo" );
      SkillButtonInfo skillButtonInfo = go.GetComponent<SkillButtonInfo>();
      skillButtonInfo.SetSkillInfo( info );
      // Only the Attack slot is preselected, and only when it is enabled; if Attack is disabled,
      // m_selectButton keeps whatever it held before.
      if( m_owner.unitStatus.IsEnableSkillBySlotIndex( i ) )
      {
        skillButtonInfo.m_button.SetEnable( true );
        if( i == SkillSlotIndex.Attack )
        {
          m_selectButton = skillButtonInfo;
          m_selectButton.m_button.ShowSelect( true );
        }
      }
      else
      {
        skillButtonInfo.m_button.SetEnable( false );
      }
      Util.AddGridChild( go, m_playerSkillGrid );
    }
    m_playerSkillGrid.repositionNow = true;
  }

  public void RefreshEnabelSkill()
  {
    if( m_owner == null )
      return;

    if( m_owner.unitStatus == null )
      return;

    // Updates only the enabled state of the existing buttons, without rebuilding them, so the
    // current highlight is kept.
    for( int i = 0; i < m_playerSkillGrid.transform.childCount; ++i )
    {
      SkillButtonInfo skillButtonInfo = m_playerSkillGrid.transform.GetChild( i ).GetComponent<SkillButtonInfo>();
      if( m_owner.unitStatus.IsEnableSkillBySlotIndex( skillButtonInfo.m_skillInfo.GetSlotIndex() ) )
        skillButtonInfo.m_button.SetEnable( true );
      else
        skillButtonInfo.m_button.SetEnable( false );
    }
  }

  public void RefreshOwner()
  {
    if( m_owner == null )
      return;

    if( m_owner.unitStatus == null )
      return;

    m_playerNameLabel.SetTextScriptArgument( m_owner.unitStatus._unitLevel, m_owner.GetName() );
    m_playerHpLabel.SetTextArgument( "{0} / {1}", Util.Lower(m_owner.unitStatus._currHp), Util.Lower(m_owner.unitStatus.GetStatusValue( StatusIndex.MaxHealthPoint )) );
    // The slider is current over max; for example 30 of 120 HP gives 0.25.
    m_playerHpSlider.value = m_owner.unitStatus._currHp / m_owner.unitStatus.GetStatusValue( StatusIndex.MaxHealthPoint );

    m_playerMpLabel.SetTextArgument( "{0} / {1}", Util.Lower(m_owner.unitStatus._currMp), Util.Lower(m_owner.unitStatus.GetStatusValue( StatusIndex.MaxManaPoint)) );
    m_playerMpSlider.value = m_owner.unitStatus._currMp / m_owner.unitStatus.GetStatusValue( StatusIndex.MaxManaPoint );

    // The shield bar is scaled against max HP, so 60 shield with 120 max HP fills half. A shield
    // of zero or less empties the label and the bar.
    if( m_owner.unitStatus._shield > 0 )
    {
      m_playerShieldLabel.SetTextArgument( "{0}", Util.Lower(m_owner.unitStatus._shield) );
      m_playerShieldSlider.value = m_owner.unitStatus._shield / m_owner.unitStatus.GetStatusValue( StatusIndex.MaxHealthPoint );
    }
    else
    {
      m_playerShieldLabel.SetText( string.Empty );
      m_playerShieldSlider.value = 0;
    }
    
    m_owner.m_statusBar.Refresh();
    m_playerGrid.SetSmartStat( m_owner.unitStatus, true );
  }

  public void SetTarget( Unit target )
  {
    // Ignored while the panel is hidden. A null target closes the target panel, and SetSkillTarget
    // below follows the same rules but also passes the skill in use.
    if( !m_show )
      return;

    if( target == null )
    {
      m_targetPanel.ClosePanel();
      return;
    }

    m_targetPanel.OpenPanel( target , null);
  }

  public void SetSkillTarget( Unit target, SkillInfo currUseSkill )
  {
    if( !m_show )
      return;

    if( target == null )
    {
      m_targetPanel.ClosePanel();
      return;
    }

    m_targetPanel.OpenPanel( target, currUseSkill );
  }

  public void UseMana()
  {
    // Reads BattleScene's current turn unit rather than m_owner, and updates only the mana label
    // and slider.
    Unit target = BattleScene.Instance.turnUnit;
    if( target == null )
      return;

    m_playerMpLabel.m_text.text = Util.Lower(target.unitStatus._currMp) + " / " + Util.Lower(target.unitStatus.GetStatusValue( StatusIndex.MaxManaPoint ));
    m_playerMpSlider.value = target.unitStatus._currMp / target.unitStatus.GetStatusValue( StatusIndex.MaxManaPoint );
  }

  public void BattleDetailSkillInfoEnter()
  {
    m_detailSkillPanel.OpenPanel( m_owner );
  }

  public void BattleDetailStatInfoEnter()
  {
    m_statDetailPanel.OpenPanel( m_owner );
  }

  public void ClickSkillButton( SkillButtonInfo buttonInfo )
  {
    if( m_owner == null )
      return;

    // Player clicks count only when the owner is idle and neither autoPlayer nor autoBattle is
    // set.
    if( !m_owner.IsCurrState( UnitState.IDLE ) ) 
      return;

    if( m_owner.autoPlayer || m_owner.autoBattle) 
      return;

    if( m_selectButton != null )
      m_selectButton.m_button.ShowSelect( false );
    m_selectButton = buttonInfo;
    m_selectButton.m_button.ShowSelect( true );

    // The skill goes to BattleScene's turn unit, not to m_owner.
    BattleScene.Instance.turnUnit.ClickSkill( buttonInfo.m_skillInfo );
  }

  public void ClickSkillButton( SkillSlotIndex index )
  {
    // Unlike the other overload, this one skips the idle and auto-play checks, and it is the one
    // the AI scripts here call. It selects every button whose slot matches and does nothing when
    // no button has that slot, for example an empty or passive slot.
    for( int i = 0; i < m_playerSkillGrid.transform.childCount; ++i )
    {
      SkillButtonInfo skillButtonInfo = m_playerSkillGrid.transform.GetChild( i ).GetComponent<SkillButtonInfo>();
      if( skillButtonInfo.m_skillInfo.GetSlotIndex() != index )
        continue;

      if( m_selectButton != null )
        m_selectButton.m_button.ShowSelect( false );
      m_selectButton = skillButtonInfo;
      m_selectButton.m_button.ShowSelect( true );
      BattleScene.Instance.turnUnit.ClickSkill( skillButtonInfo.m_skillInfo );
    }
  }
}
