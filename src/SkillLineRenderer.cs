/*
 * Draws a curved line between two points using a LineRenderer on the same object. The line is a
 * Bezier arc through a raised midpoint. Its texture either scrolls continuously or steps through
 * cells on a fixed interval while shown. Call SetStart, then ProcessEnd each time the end point
 * moves, and Show to make it visible.
 */
using UnityEngine;

/// <summary>
/// Skill Line Renderer
/// </summary>
public class SkillLineRenderer : FFMonoBehaviour
{
	private float m_currTime = 0.0f;
	private float m_uvAniSpeed = 0.1f;
	private float m_offsetSpeed = 0.1f;
	/// <summary>
	/// Initialized from Vector2.one, so it holds (1, 1, 0), which selects the scroll branch.
	/// </summary>
	private Vector3 m_uvAnimation = Vector2.one;
	
	private Vector2 m_lineTextureOffset = Vector2.zero;
	private Vector2 m_lineTextureScale  = Vector2.zero;
	
	private Texture m_texture;
	
	private float m_centerHeight;
	
	private bool m_show = false;
	
	private	LineRenderer m_lineRenderer;
	private int m_numLineVertex = 4;
	
	private Vector3 m_center;
	
	public override void Awake()
	{	
		base.Awake();
		
		m_lineRenderer = GetComponent<LineRenderer>() as LineRenderer;
		// Four vertices give a coarse arc sampled at t = 0, 1/3, 2/3 and 1.
		m_lineRenderer.SetVertexCount(m_numLineVertex);
		// The line stays hidden until Show(true) is called.
		m_lineRenderer.enabled = false;
		m_lineTextureOffset = m_lineRenderer.material.GetTextureOffset("_MainTex");
		
		SetTexture("AttackArrow");
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		// The LineRenderer sits on this same object, so this destroys this object as well.
		if(m_lineRenderer != null)
			Destroy(m_lineRenderer.gameObject);
	}
	
	private void Update()
	{
		if(m_show == false)
			return;
		
		m_currTime += Time.deltaTime;
		
		// Subtracting the interval instead of resetting to zero keeps the leftover time. With an
		// interval of 0, a step runs on every shown frame.
		if(m_currTime < m_uvAniSpeed)
			return;
		
		m_currTime -= m_uvAniSpeed;
		
		ProcessAnimation();
	}

	private void ProcessAnimation()
	{
		// Cell mode shifts the offset by one whole cell per step and sets the scale to a single
		// cell, replacing the tiling from SetTexNum. Scroll mode moves the offset by m_offsetSpeed
		// * deltaTime * 30.
		if(m_uvAnimation.x != 1.0f || m_uvAnimation.y != 1.0f)
		{				
			m_lineTextureOffset.x -= m_uvAnimation.x;
			m_lineTextureOffset.y -= m_uvAnimation.y;
						
			m_lineRenderer.material.SetTextureOffset("_MainTex", m_lineTextureOffset);
			m_lineRenderer.material.SetTextureScale("_MainTex",  m_uvAnimation);
		}
		else
		{
			m_lineTextureOffset.x -= m_offsetSpeed * Time.deltaTime * 30.0f;
			m_lineRenderer.material.SetTextureOffset("_MainTex", m_lineTextureOffset);
		}
	}
		
	public void SetStart(Vector3 pos)
	{							
		// Lifted 0.1 so the line sits just above the ground.
		pos.y += 0.1f;
		
		transform.position = pos;
	}
	
	public void ProcessEnd(Vector3 pos)
	{				
		pos.y += 0.1f;
		
		// The control point is the midpoint, raised to the end point's height plus m_centerHeight.
		m_center = (transform.position + pos) * 0.5f;			
		m_center.y = pos.y + m_centerHeight;
		
		float t = 0.0f;
		
		Vector3 lineVertexPos = transform.position;
		
		for(int index = 0; index < m_numLineVertex; ++index)
		{									
			// Spreads t evenly from 0 to 1 over the vertices, so the last vertex lands exactly on
			// pos.
			t = (1.0f / (m_numLineVertex - 1)) * index;
		
			lineVertexPos = Util.Bezier3(transform.position, m_center, pos, t);
			m_lineRenderer.SetPosition(index, lineVertexPos);
		}
	}
	
	public void Show(bool show)
	{
		m_show = show;
		m_lineRenderer.enabled  = show;
	}
	
	public void SetTexture(string name)
	{
		// An empty name keeps the current texture.
		if(name == string.Empty)
			return;
		
		string path = string.Format("{0}{1}", "Textures/World/", name);
		
		// Loads from Resources under Textures/World/. A missing texture leaves the material with
		// no main texture.
		m_texture = Resources.Load(path, typeof(Texture)) as Texture;
						
		m_lineRenderer.material.mainTexture = m_texture;
	}
	
	public void SetAniSpeed(float speed)
	{
		m_uvAniSpeed = speed;
	}
	
	public void SetUvAnimation(float x, float y)
	{
		// Stores reciprocals. For example, SetUvAnimation(4, 1) gives (0.25, 1), so each step
		// moves a quarter of the texture. The change is applied at once.
		m_uvAnimation.x = 1.0f / x;
		m_uvAnimation.y = 1.0f / y;
		
		ProcessAnimation();
	}
	
	public void SetTexNum(float x, float y)
	{			
		m_lineTextureScale.x = x;
		m_lineTextureScale.y = y;
		
		m_lineRenderer.material.SetTextureScale("_MainTex",  m_lineTextureScale);
	}
	
	public void SetHeight(float height)
	{
		m_centerHeight = height;
	}
	
	public void SetWidth(float start, float end)
	{
		m_lineRenderer.SetWidth(start, end);
	}
	
	public void SetOffsetSpeed(float offsetSpeed)
	{
		m_offsetSpeed = offsetSpeed;
	}
}
