// Stand-in for the UI toolkit: a slider holding a value in 0..1; a change on an active slider calls onChange, but not while another slider's onChange runs.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	static UISlider current;

	public Transform thumb;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float m_value = 1f;

	public float value
	{
		get { return m_value; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (m_value == val)
			{
				return;
			}
			m_value = val;
			if (current == null && enabled && gameObject.activeInHierarchy)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}
}
