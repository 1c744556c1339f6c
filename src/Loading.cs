using UnityEngine;

/// <summary>
/// Loading screen. Whoever clones it names the scene in loadingScene; after a short moment it
/// loads that scene, stays through the load, and removes itself once the new scene has come up.
/// While it exists, scenes hold their updates.
/// </summary>
public class Loading : FFMonoBehaviour
{
	static Loading instance;
	public static Loading Instance
	{
		get { return instance; }
	}

	const float LOADING_TIME = 0.5f;

	public string loadingScene { get; set; }

	float m_elapsedTime;
	bool m_load;

	public override void Awake()
	{
		base.Awake();
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		instance = null;
	}

	void Update()
	{
		if (m_load)
		{
			Destroy(gameObject);
			return;
		}

		m_elapsedTime += Time.deltaTime;
		if (m_elapsedTime < LOADING_TIME)
		{
			return;
		}

		m_load = true;
		Application.LoadLevel(loadingScene);
	}
}
