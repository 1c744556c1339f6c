/*
 * Quit-confirmation panel that pauses any running battle while open, quits the application on yes
 * and can back up game data through AndroidManager. A backup locks the three buttons and all
 * clicks until SaveResult is called back.
 */
using UnityEngine;

public class GameEndPanel : Prefab2D
{
	public CustomButton m_endButton;
	public CustomButton m_cancelButton;
	public CustomButton m_saveButton;

	public GameObject m_andObject;
	public GameObject m_iosObject;
	
	// Update is called once per frame
	public void Update()
	{
		// The panel releases itself only after both its appear and hide effects report complete.
		if( IsCompleteAppearEffect() == false )
			return;

		if( IsCompleteHideEffect() == false )
			return;

		Release();
	}

	public void OpenPanel()
	{
		ShowPanel();
		
		if( BattleScene.Instance )
			BattleScene.Instance.pauseGame = true;

		// The Android variant is always shown and the iOS one hidden.
		m_andObject.gameObject.SetActive(true);
		m_iosObject.gameObject.SetActive(false);
	}

	public override void ClosePanel()
	{		
		base.ClosePanel();

		if( BattleScene.Instance )
			BattleScene.Instance.pauseGame = false;
	}

	public void GameEndYes()
	{
		Application.Quit();
	}

	public void GameEndNo()
	{
		ClosePanel();
	}

	public void BackupData()
	{
		// Without a login the save is not attempted and the user gets the failure text.
		if (!AndroidManager.Instance.isLogin)
		{
			ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveFail2"));
			return;
		}

		WaitPanel.Instance.OpenPanel("WaitResponse");
		UIControllManager.Instance.BlockClick(true);
        
		AndroidManager.Instance.SaveGame("FirstTactics", SaveResult);		

		m_endButton.SetEnable(false);
		m_cancelButton.SetEnable(false);
		m_saveButton.SetEnable(false);
	}

	public void SaveResult(bool result)
	{
		WaitPanel.Instance.ClosePanel();
		m_endButton.SetEnable(true);
		m_cancelButton.SetEnable(true);
		m_saveButton.SetEnable(true);
		UIControllManager.Instance.BlockClick(false);
		
		if (result)
		{
			ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveSuccess"));
		}
		else
		{
            // The failure text depends on the login state at callback time.
            if (!AndroidManager.Instance.isLogin)
            {
                ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveFail2"));
            }
            else
            {
                ResourceManager.Instance.OpenMessageBox(ScriptManager.Instance.GetText("GoogleSaveFail"));
            }
		}
	}
}
