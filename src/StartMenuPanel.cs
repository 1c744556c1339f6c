/*
 * Start menu offering Google login through LoginScene.ProcessLogIn, or play without login, which
 * loads TownScene via the Loading prefab; both choices hide the panel first.
 */
using UnityEngine;

public class StartMenuPanel : FFMonoBehaviour {
	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	public void Login()
	{
		base.gameObject.SetActive(false);
		LoginScene.Instance.ProcessLogIn();
	}

	public void NoLogin()
	{
		base.gameObject.SetActive(false);
		ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
		Loading.Instance.loadingScene = "TownScene";
	}
}
