// Stand-in for the UI toolkit: a text field holding what was typed (the host's `type` sets it); a change calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string m_value = string.Empty;

	public string value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
			{
				return;
			}
			m_value = value;
			EventDelegate.Execute(onChange);
		}
	}
}
