// Stand-in for the UI toolkit: a drop-down list of items holding the chosen one; a change calls onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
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
