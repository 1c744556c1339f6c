// Stand-in for the UI toolkit: a panel holding its alpha (0..1) and clipping range.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float m_alpha = 1f;
	[SerializeField] Vector4 m_clipRange;

	public override float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}

	public Vector4 clipRange
	{
		get { return m_clipRange; }
		set { m_clipRange = value; }
	}
}
