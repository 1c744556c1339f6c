using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle notice for buffs and special hits. Notices that come while one shows wait their turn, so
/// several units' buffs starting at once are all read. Made on first use.
/// </summary>
public class BattlePopupInfo : Prefab2D
{
	static BattlePopupInfo instance;
	public static BattlePopupInfo Instance
	{
		get
		{
			if (instance == null)
			{
				instance = ResourceManager.Instance.ClonePrefab("BattlePopupInfo").GetComponent<BattlePopupInfo>();
			}
			return instance;
		}
	}

	const float SHOW_TIME = 1.0f;

	public CustomLabel m_label;

	Queue<string> m_textQueue = new Queue<string>();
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
		if (m_remainTime > 0)
		{
			return;
		}

		if (m_textQueue.Count > 0)
		{
			ShowText(m_textQueue.Dequeue());
		}
		else
		{
			ClosePanel();
		}
	}

	public void SetTextIndexArgument(string textIndex, params object[] args)
	{
		string text = string.Format(ScriptManager.Instance.GetText(textIndex, false), args);
		if (m_remainTime > 0)
		{
			m_textQueue.Enqueue(text);
			return;
		}
		ShowText(text);
	}

	void ShowText(string text)
	{
		m_label.SetText(text);
		ShowPanel();
		m_remainTime = SHOW_TIME;
	}
}
