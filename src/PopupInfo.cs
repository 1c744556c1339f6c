using UnityEngine;

/// <summary>
/// Short notice that shows a script text for a few seconds and then hides itself. Made on first
/// use in whichever scene asks for it.
/// </summary>
public class PopupInfo : Prefab2D
{
	static PopupInfo instance;
	public static PopupInfo Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ResourceManager.Instance.ClonePrefab("PopupInfo").GetComponent<PopupInfo>();
			}
			return instance;
		}
	}

	const float SHOW_TIME = 2.0f;

	public CustomLabel m_label;

	float m_remainTime;

	public override void Awake()
	{
		base.Awake();
		instance = this;
		// A notice must not touch the click block that a panel or a quest has set.
		m_noBlockButton = false;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		instance = null;
	}

	void Update()
	{
		if (m_remainTime <= 0)
		{
			return;
		}

		m_remainTime -= Time.deltaTime;
		if (m_remainTime <= 0)
		{
			ClosePanel();
		}
	}

	public void SetTextIndex(string textIndex)
	{
		m_label.SetTextIndex(textIndex);
		ShowPanel();
		m_remainTime = SHOW_TIME;
	}

	public void SetTextIndexArgument(string textIndex, params object[] args)
	{
		m_label.SetTextIndexArgument(textIndex, args);
		ShowPanel();
		m_remainTime = SHOW_TIME;
	}
}
