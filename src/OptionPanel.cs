using UnityEngine;

/// <summary>
/// Sound and music switches and the language choice. Each switch is applied to SoundManager at once
/// and saved as OptionSaveData, which LoginScene applies on the next start.
/// </summary>
public class OptionPanel : GuiPanel
{
	public OnOffCustomButton m_soundButton;
	public OnOffCustomButton m_musicButton;
	public ChangeLanguagePanel m_changeLanguagePanel;

	OptionSaveData m_saveData;

	public void OpenPanel()
	{
		ShowPanel();

		object data = Util.LoadBinaryFormat("OptionSaveData");
		m_saveData = (data == null) ? new OptionSaveData() : (OptionSaveData)data;

		m_soundButton.onOff = m_saveData._onSound;
		m_musicButton.onOff = m_saveData._onMusic;
	}

	// The switch shows the saved state, so a click that already flipped the button ends the same.
	public void SoundOnOff()
	{
		m_saveData._onSound = !m_saveData._onSound;
		SoundManager.Instance.SoundOnOff(m_saveData._onSound);
		m_soundButton.onOff = m_saveData._onSound;
		Util.SaveBinaryFormat("OptionSaveData", m_saveData);
	}

	public void MusicOnOff()
	{
		m_saveData._onMusic = !m_saveData._onMusic;
		SoundManager.Instance.MusicOnOff(m_saveData._onMusic);
		m_musicButton.onOff = m_saveData._onMusic;
		Util.SaveBinaryFormat("OptionSaveData", m_saveData);
	}

	// The language panel reloads TownScene once a language is chosen.
	public void ChangeLanguageEnter()
	{
		m_changeLanguagePanel.OpenPanel();
	}

	public void OptionExit()
	{
		ClosePanel();
	}
}
