/*
 * Panel offering either to retry the Google login through LoginScene.ProcessLogIn or to skip it
 * and load TownScene through the Loading prefab; both choices hide the panel first.
 */
using UnityEngine;

public class LinkAccountPanel : FFMonoBehaviour {

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	public void ReloginGoogle()
	{
		base.gameObject.SetActive(false);
		LoginScene.Instance.ProcessLogIn();
	}

	public void NologinGoogle()
	{
		base.gameObject.SetActive(false);
        ResourceManager.Instance.ClonePrefab("Loading", Vector3.zero);
        Loading.Instance.loadingScene = "TownScene";
    }
}
