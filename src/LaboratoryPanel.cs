/*
 * Hosts the laboratory's rune sub-panels and uses m_currPanel to track the one tool panel it
 * opened last. Opening the lab opens rune making. Each switch method closes the current tool panel
 * before opening its own, and does nothing if its panel is already current. Other panels reach the
 * gain and info panels through Instance.
 */
using UnityEngine;

public class LaboratoryPanel : GuiPanel
{
	private static LaboratoryPanel instance;
	
	GuiPanel m_currPanel = null;
	
	public MakeRunePanel m_makeRunePanel;
	public CompositeRunePanel m_compositeRunePanel;
	public StrengthenRunePanel m_strengthenRunePanel;
	public EvolutionRunePanel m_evolutionRunePanel;
	
	
	public GainEnhanceRunePanel m_gainEnhanceRunePanel;
	public Gain10EnhanceRunePanel m_gain10EnhanceRunePanel;
	
	public EnhanceRuneInfoPanel m_enhanceRuneInfoPanel;
	
	public static LaboratoryPanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override void Awake ()
	{
		base.Awake ();
		
		
		// The first instance to wake becomes the singleton; later instances leave it unchanged.
		if(instance != null)
			
			return;
		instance = this;
	}
	
	public void OpenPanel()
	{
		ShowPanel ();
		
		MakeRune ();
	}
	
	public override void ClosePanel()
	{
		base.ClosePanel ();
		
		// Closing the lab also closes the current tool panel, so the next open starts clean from
		// MakeRune.
		if(m_currPanel != null)
		{
			m_currPanel.ClosePanel ();
		}
		
		m_currPanel = null;
	}
	
	public void LaboratoryExit()
	{
		ClosePanel ();
	}
	
	
	
	public void MakeRune()
	{
		if(m_currPanel != null)
		{
			if(m_currPanel == m_makeRunePanel)
				return;
			
			m_currPanel.ClosePanel ();
		}
		
		m_currPanel = m_makeRunePanel;
		
		m_makeRunePanel.OpenPanel();
	}
	
	public void CompositeRune()
	{
		if(m_currPanel != null)
		{
			if(m_currPanel == m_compositeRunePanel)
				return;
			
			m_currPanel.ClosePanel ();
		}
		
		m_currPanel = m_compositeRunePanel;
		
		m_compositeRunePanel.OpenPanel();
	}
	public void StrengthenRune()
	{
		if(m_currPanel != null)
		{
			if(m_currPanel == m_strengthenRunePanel)
				return;
			
			m_currPanel.ClosePanel ();
		}
		
		m_currPanel = m_strengthenRunePanel;
		
		m_strengthenRunePanel.OpenPanel();
	}
	public void EvolutionRune()
	{
		if(m_currPanel != null)
		{
			if(m_currPanel == m_evolutionRunePanel)
				return;
			
			m_currPanel.ClosePanel ();
		}
		
		m_currPanel = m_evolutionRunePanel;
		
		m_evolutionRunePanel.OpenPanel();
	}
}
