/*
 * Language picker: each Select method saves one LanguageIndex and then calls SettingComplete.
 * SettingComplete disables the buttons, hides the panel and continues through LoginScene when one
 * exists; otherwise it goes straight into TownScene via the Loading prefab.
 */
using UnityEngine;

public class ChangeLanguagePanel : GuiPanel {

	public CustomButton m_koreanButton;
	public CustomButton m_japaneseButton;
	public CustomButton m_englishButton;
	public CustomButton m_chineseButton;

	public void OpenPanel()
	{
		ShowPanel();
		// The buttons are re-enabled on each open because SettingComplete disables them, which
		// also stops a second selection from being saved before the panel hides.
		m_koreanButton.SetEnable(true);
		m_japaneseButton.SetEnable(true);
		m_englishButton.SetEnable(true);
		m_chineseButton.SetEnable(true);
	}

	public void SelectKorean()
	{
		ScriptManager.Instance.SaveLanguageData(LanguageIndex.Korean);
		SettingComplete();
	}

	public void SelectJapanese()
	{
		ScriptManager.Instance.SaveLanguageData(LanguageIndex.Japanese);
		SettingComplete();
	}

	public void SelectChineseCh()
	{
		ScriptManager.Instance.SaveLanguageData(LanguageIndex.Chinese_ch);
		SettingComplete();
	}

	public void SelectChineseTh()
	{
		ScriptManager.Instance.SaveLanguageData(LanguageIndex.Chinese_th);
		SettingComplete();
	}

	public void SelectEnglish()
	{
		ScriptManager.Instance.SaveLanguageData(LanguageIndex.English);
		SettingComplete();
	}

	public void SettingComplete()
	{
		m_koreanButton.SetEnable(false);
		m_japaneseButton.SetEnable(false);
		m_englishButton.SetEnable(false);
		m_chineseButton.SetEnable(false);
		gameObject.SetActive(false);
		// A missing or destroyed LoginScene tests as false under Unity's object comparison, so
		// outside the login scene the panel loads TownScene itself.
		if (LoginScene.Instance)
		{
			LoginScene.Instance.StartGame();
		}
		else
		{
			ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
			Loading.Instance.loadingScene = "TownScene";
		}
	}
}
