/*
 * Android start menu that, when shown, reports whether a cloud save can be loaded and enables its
 * buttons to match. SetActive disables all three buttons, then either asks AndroidManager to load
 * the "FirstTactics" save and blocks clicks until LoadResult runs, or calls LoadResult(false)
 * directly when an account is already linked. LoadData and StartGame both link the Google account
 * and clone the Loading prefab toward TownScene.
 */
using UnityEngine;

public class AndMenuPanel : FFMonoBehaviour {

	public ResetDataPanel m_resetDataConfirmPanel;

	public CustomLabel m_label;

	public CustomButton m_loadDataButton;
	public CustomButton m_startGameButton;
	public CustomButton m_resetGameButton;

	public void SetActive(bool active)
	{
		// The buttons stay disabled until LoadResult re-enables them, so no choice can be made
		// while a load is pending.
		m_loadDataButton.SetEnable(false);
		m_startGameButton.SetEnable(false);
		m_resetGameButton.SetEnable(false);
		base.gameObject.SetActive(active);
		m_label.SetTextScriptArgument(AndroidManager.Instance.GetNameGPGS());
		if (active)
		{
			if (UserInfo.Instance.GetLinkAccount() == null)
			{
				UIControllManager.Instance.BlockClick(true, string.Empty);
				AndroidManager.Instance.LoadGame ("FirstTactics", LoadResult);
			} else {
				LoadResult(false);
			}
		}
	}

	public void LoadData()
	{
        AndroidManager.Instance.ProcessLoad();
        UserInfo.Instance.SetLinkAccount(AndroidManager.Instance.GetAccountGPGS());
        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "TownScene";
    }

	public void StartGame()
	{
        UserInfo.Instance.SetLinkAccount(AndroidManager.Instance.GetAccountGPGS());
        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "TownScene";
    }

	public void Reset()
	{
		m_resetDataConfirmPanel.SetActive(true);
	}

	public void LoadResult(bool result)
	{
		WaitPanel.Instance.ClosePanel();
		m_startGameButton.SetEnable(true);
		m_resetGameButton.SetEnable(true);
		// Loading is offered only when no account is linked yet and the load reported success; the
		// linked-account path passes false, so the button stays disabled there.
		if (UserInfo.Instance.GetLinkAccount() == null && result)
		{
			m_loadDataButton.SetEnable(true);
		} else {
			m_loadDataButton.SetEnable(false);
		}
	}	
}
