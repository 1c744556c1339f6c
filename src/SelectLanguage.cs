/*
 * A panel with four language-selection handlers.
 */
using UnityEngine;

public class SelectLanguage : GuiPanel 
{
	public void SelectKorean()
	{
	}

	public void SelectJapanese()
	{
	}

	public void SelectChinese()
	{
	}

	public void SelectEnglish()
	{
	}
}
