/*
 * Moves the lobby camera in two ways: a smooth glide to a selected point, and horizontal drag
 * panning clamped between two range points. The singleton instance is set in Awake. SetMoveStart
 * starts a drag, which ends once the left mouse button is released. SetRange supplies the clamp
 * bounds; until it is called, both bounds are the zero vector.
 */
using UnityEngine;

public class LobbyCamera : FFMonoBehaviour {

	private static LobbyCamera instance;
	private float	m_adjustTime;
	private bool	m_adjust = true;
	private Vector3	m_clickPos;
	private Vector3	m_adjustStartPos;
	private Vector3	m_start;
	private Vector3	m_end;
	private bool	m_moving = false;
	private Vector3 m_moveDragOrigin;
	
	public static LobbyCamera	Instance
	{
		get
		{
			return instance;
		}
	}
	
	public override	void	Awake ()
	{
		base.Awake();
		instance = this;
	}
	
	public void	Update()
	{	
		if(m_adjust == false)
		{
			// Scaling deltaTime by 3 makes the Lerp reach 1 after about a third of a second.
			m_adjustTime += Time.deltaTime*3;
			transform.position = Vector3.Lerp(m_adjustStartPos, m_clickPos, m_adjustTime);
			if(m_adjustTime >= 1)
			{
				transform.position = m_clickPos;
				m_adjust = true;
			}
		}
		
		if(m_moving == false)
			return;
		
		if(Input.GetMouseButton(0) == false)
		{
			m_moving = false;
			return;
		}
		
		// Only the direction of the per-frame drag matters. It is normalized to a fixed 0.3 step,
		// and x is negated so the camera moves against the drag. A frame with no mouse movement
		// normalizes to zero, so the camera does not move.
		Vector3 cameraMove = Camera.main.ScreenToViewportPoint(Input.mousePosition - m_moveDragOrigin);
		cameraMove.x = -cameraMove.x;
		cameraMove.y = 0;
		cameraMove.z = 0;
		cameraMove.Normalize();
		cameraMove = cameraMove * 0.3f;
		transform.Translate(cameraMove, Space.Self);
		
		// Clamping replaces the whole position with the range point, not only x.
		if(transform.position.x <= m_start.x)
		{
			transform.position = m_start;
		}
		
		if(transform.position.x >= m_end.x)
		{
			transform.position = m_end;
		}
		
		
		// The origin is updated every frame so the next delta covers one frame only.
		m_moveDragOrigin = Input.mousePosition;
	}
	
	public void	SetMoveStart()
	{
		m_moving = true;
		m_moveDragOrigin = Input.mousePosition;
	}
	
	public void	SetRange(Vector3 startPos, Vector3 endPos)
	{
		m_start = startPos;
		m_end = endPos;
	}
	
	public void	SelectObject(Vector3 pos)
	{
		m_clickPos = pos;
		m_adjust = false;
		m_adjustTime = 0;
		m_adjustStartPos = transform.position;
	}
}
