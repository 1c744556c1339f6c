using UnityEngine;

/// <summary>
/// Base of the game's components. Each one is known to FFMonoBehaviourManager from Awake to
/// OnDestroy, which hands it the game's event messages and a tick once a second.
/// </summary>
public class FFMonoBehaviour : MonoBehaviour
{
	public virtual void Awake()
	{
		FFMonoBehaviourManager.m_behaviourList.Add(this);
	}

	public virtual void OnDestroy()
	{
		FFMonoBehaviourManager.m_behaviourList.Remove(this);
	}

	public virtual void UpdateOneSecond()
	{
	}

	public virtual void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
	}

	public virtual void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
