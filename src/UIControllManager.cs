/*
 * Scene singleton that registers buttons and labels by string key and handles button clicks.
 * Buttons that share a key are stored in a per-key dictionary under the lowest free integer slot;
 * AddButton returns that slot and RemoveCustomButton uses it to remove the button. Each label key
 * maps to exactly one label. ClickCustomButtonMsg checks a click against the block setting and the
 * quest manager, stores its parameters for GetParam, sends a ClickButton event and then calls the
 * button's Send. BlockClick and QuestActive affect every button in the registry.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControllManager : FFMonoBehaviour
{
	public class CustomButtonInfo
	{
		public Dictionary<int, CustomButton> _list = new Dictionary<int, CustomButton>();
	}

	static UIControllManager instance;
	public static UIControllManager Instance
	{
		get
		{
			return instance;
		}
    }

    public bool _blockClick { get; set; }
    public string m_noBlockButtonIndex = string.Empty;

    Dictionary<string, CustomButtonInfo> m_customButtonList = new Dictionary<string, CustomButtonInfo>();
	Dictionary<string, CustomLabel> m_customLabelList = new Dictionary<string, CustomLabel>();

    object[] m_param;
    
    public override void Awake()
	{
		base.Awake();
		instance = this;
	}

    public void ClickCustomButtonMsg(CustomButton button, params object[] paramList)
    {
        // While clicks are blocked, only the button whose index equals m_noBlockButtonIndex gets
        // through. The default empty string matches no registered button, because AddButton skips
        // empty indexes.
        if (_blockClick == true)
        {
            if (button.m_buttonIndex != m_noBlockButtonIndex)
            {
                return;
            }
        }

        {
            if (QuestManager.Instance)
            {
                if (!QuestManager.Instance.IsEnableButtonClick())
                {
                    return;
                }
            }
        }

        // Stored before the event and Send run, so handlers can read the parameters through
        // GetParam during the call.
        m_param = paramList;

		FFMonoBehaviourManager.Instance.SendEventActionMessage(ActionEventMessage.ClickButton, button.m_buttonIndex, button.m_sameButtonArrayIndex);

		SendMessage(button);
	}

	public void SendMessage(CustomButton button)
	{
		// When Send returns false the parameters are cleared. When it returns true they stay until
		// the next click replaces them.
		if(button.Send())
		{
			return;
		}
		m_param = null;
	}

	#region Block UI
	public void BlockClick(bool block, string blockIndex = "")
	{
			_blockClick = block;
            m_noBlockButtonIndex = blockIndex;
	}
	#endregion
	#region QuestButtonGroup
	public void QuestActive(bool active, string buttonIndex)
	{
		// Turning this on marks only the buttons with the given key. Turning it off clears the
		// flag on every registered button, whatever its key.
		if (active)
		{
			Dictionary<string, CustomButtonInfo>.Enumerator e = m_customButtonList.GetEnumerator();
			while (e.MoveNext())
			{
				if (e.Current.Key != buttonIndex)
				{
					continue;
				}

				CustomButtonInfo info = e.Current.Value;
				Dictionary<int, CustomButton>.Enumerator f = info._list.GetEnumerator();
				while (f.MoveNext())
				{
					CustomButton target = f.Current.Value;
					target.questActive = true;
				}
			}
		}
		else
		{
			Dictionary<string, CustomButtonInfo>.Enumerator e = m_customButtonList.GetEnumerator();
            while (e.MoveNext())
            {
				CustomButtonInfo info = e.Current.Value;
				Dictionary<int, CustomButton>.Enumerator f = info._list.GetEnumerator();
				while (f.MoveNext())
				{
					CustomButton target = f.Current.Value;
					target.questActive = false;
				}
			}
		}
	}
	#endregion

	#region CustomButton
	public CustomButton GetCustomButton(string key, int sameButtonArrayIndex)
	{
		if (!m_customButtonList.ContainsKey(key))
		{
			Debug.Log(string.Format("ButtonManager GetButton is failed, [key={0}]", key));
			return null;
		}

		// An index of -1 asks for the first button under the key that is active and enabled. Slots
		// can have gaps after removals, so the loop walks integer keys until it has found as many
		// entries as exist; for slots {0, 2}, it finds them at i = 0 and i = 2 and skips 1.
		if(sameButtonArrayIndex == -1)
		{
			int found = 0;
			for (int i = 0; found < m_customButtonList[key]._list.Count; i++)
			{
				CustomButton target;
				if (!m_customButtonList[key]._list.TryGetValue(i, out target))
				{
					continue;
				}
				++found;

				if (!target.isActiveAndEnabled)
				{
					continue;
				}

				return target;
			}
			return null;
		}

		// An index that is not registered makes the dictionary indexer throw KeyNotFoundException.
		return m_customButtonList[key]._list[sameButtonArrayIndex];
	}
	#endregion

	#region CustomLable
	public CustomLabel GetCustomLabel(string key)
	{
		if (!m_customLabelList.ContainsKey(key))
		{
			Debug.Log(string.Format("GetCustomLabel is failed, [key={0}]", key));
			return null;
		}

		return m_customLabelList[key];
	}
	#endregion

	public int AddButton(CustomButton button)
	{
		if(button.m_buttonIndex == null || button.m_buttonIndex == string.Empty)
		{
			return -1;
		}

		CustomButtonInfo inf;
		int key = 0;

		// Takes the lowest unused slot, so freed slots are reused. With slots 0 and 2 taken, key 1
		// is returned.
		if (m_customButtonList.ContainsKey(button.m_buttonIndex))
		{
			
			while (true)
			{
				if (!m_customButtonList[button.m_buttonIndex]._list.ContainsKey(key))
				{
					break;
				}

				++key;
			}

			
			m_customButtonList[button.m_buttonIndex]._list.Add(key, button);
		}
		else
		{
			inf = new CustomButtonInfo();
			inf._list.Add(key, button);
			m_customButtonList.Add(button.m_buttonIndex, inf);
		}

		// RemoveCustomButton removes by the button's m_sameButtonArrayIndex, so that field must
		// hold the slot returned here. The return is -1 when the button has no index.
		return key;
	}

	public void AddLabel(CustomLabel label)
	{
		if (label.m_labelIndex == string.Empty)
		{
			return;
		}

		// A duplicate key is logged, and then Dictionary.Add throws ArgumentException, so the
		// second label is not registered.
		if (m_customLabelList.ContainsKey(label.m_labelIndex))
		{
			Debug.Log(string.Format("AddLabel! 키 중복!!key={0} LabelName = {1}", label.m_labelIndex, label.m_text.text));
		}

		m_customLabelList.Add(label.m_labelIndex, label);
	}

	public void RemoveCustomButton(CustomButton button)
	{
		if(button.m_buttonIndex == null || button.m_buttonIndex == string.Empty)
		{
			return;
		}
		if (!m_customButtonList.ContainsKey(button.m_buttonIndex))
		{
		  Debug.Log(string.Format("{0} Button is noHave!",button.m_buttonIndex));
		  return;
		}

		m_customButtonList[button.m_buttonIndex]._list.Remove(button.m_sameButtonArrayIndex);

		// The key is removed once its last button is gone, so GetCustomButton then reports it as
		// missing.
		if (m_customButtonList[button.m_buttonIndex]._list.Count <= 0)
		{
			m_customButtonList[button.m_buttonIndex]._list.Clear();
			m_customButtonList.Remove(button.m_buttonIndex);
		}
	}

	public void RemoveCustomLabel(string labelIndex)
	{
		if (labelIndex == string.Empty)
		{
			return;
		}
		if (!m_customLabelList.ContainsKey(labelIndex))
		{
			Debug.Log(string.Format("{0} RemoveCustomLabel is noHave!", labelIndex));
			return;
		}

		m_customLabelList.Remove(labelIndex);
	}

	public object[] GetParam()
	{
		return m_param;
	}

	/// <summary>
	/// Applies the same block test as ClickCustomButtonMsg, without the quest-manager check.
	/// </summary>
	public bool IsBlockButton(string buttonIndex)
	{
		if (_blockClick == false)
		{
			return false;
		}

		if (m_noBlockButtonIndex == buttonIndex)
		{
			return false;
		}

		return true;
	}
}
