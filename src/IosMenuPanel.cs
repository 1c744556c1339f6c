/*
 * iOS start menu without account linking: StartGame goes straight to TownScene through the Loading
 * prefab, and Reset opens the reset confirmation panel.
 */
using UnityEngine;

public class IosMenuPanel : FFMonoBehaviour {

	public ResetDataPanel m_resetDataConfirmPanel;

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	public void StartGame()
	{
        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "TownScene";
    }

	public void Reset()
	{
		m_resetDataConfirmPanel.SetActive(true);
	}
}
