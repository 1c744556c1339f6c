// Stand-in for the UI toolkit: the widget base that holds colour, size, depth and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
	/// <summary>
	/// Pivot holds only Center here; the toolkit's own Pivot also has the four corners and four
	/// edge midpoints.
	/// </summary>
	public enum Pivot
	{
		Center,
	}

	[SerializeField] Color m_color = Color.white;
	[SerializeField] int m_width = 100;
	[SerializeField] int m_height = 100;
	[SerializeField] int m_depth;
	[SerializeField] Pivot m_pivot = Pivot.Center;

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public override float alpha
	{
		get { return m_color.a; }
		set { m_color.a = value; }
	}

	public int width
	{
		get { return m_width; }
		set { m_width = value; }
	}

	public int height
	{
		get { return m_height; }
		set { m_height = value; }
	}

	public int depth
	{
		get { return m_depth; }
		set { m_depth = value; }
	}

	public Pivot pivot
	{
		get { return m_pivot; }
		set { m_pivot = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(m_width, m_height); }
	}
}
