using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the persistent manager object: sends event messages to every FFMonoBehaviour, ticks the
/// active ones once a second, and closes the top back panel on the back key.
/// </summary>
public class FFMonoBehaviourManager : MonoBehaviour
{
	static FFMonoBehaviourManager instance;
	public static FFMonoBehaviourManager Instance
	{
		get { return instance; }
	}

	// Static, so components that wake before this manager are still counted.
	public static List<FFMonoBehaviour> m_behaviourList = new List<FFMonoBehaviour>();

	List<GuiPanel> m_guiPanelList = new List<GuiPanel>();

	public bool lockBackFunction { get; set; }

	float m_lastSecond;

	public void Awake()
	{
		instance = this;
		m_lastSecond = Time.realtimeSinceStartup;
	}

	void Update()
	{
		// Real seconds, so battle speed (Time.timeScale) does not speed up the timers.
		if (Time.realtimeSinceStartup - m_lastSecond >= 1.0f)
		{
			m_lastSecond += 1.0f;

			List<FFMonoBehaviour> list = new List<FFMonoBehaviour>(m_behaviourList);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] && list[i].gameObject.activeInHierarchy)
				{
					list[i].UpdateOneSecond();
				}
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape) && !lockBackFunction)
		{
			// Panels of an unloaded scene may still be listed.
			while (m_guiPanelList.Count > 0 && !m_guiPanelList[m_guiPanelList.Count - 1])
			{
				m_guiPanelList.RemoveAt(m_guiPanelList.Count - 1);
			}

			if (m_guiPanelList.Count > 0)
			{
				m_guiPanelList[m_guiPanelList.Count - 1].ClosePanel();
			}
			else
			{
				ResourceManager.Instance.ClonePrefab("GameEndPanel").GetComponent<GameEndPanel>().OpenPanel();
			}
		}
	}

	/// <summary>
	/// A copy of the list is walked, because handlers create and destroy components.
	/// </summary>
	public void SendEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		List<FFMonoBehaviour> list = new List<FFMonoBehaviour>(m_behaviourList);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i])
			{
				list[i].OccurEventActionMessage(msg, paramList);
			}
		}
	}

	public void AddGuiPanel(GuiPanel panel)
	{
		m_guiPanelList.Add(panel);
	}

	public void RemoveGuiPanel()
	{
		if (m_guiPanelList.Count == 0)
		{
			return;
		}

		m_guiPanelList.RemoveAt(m_guiPanelList.Count - 1);
	}
}
