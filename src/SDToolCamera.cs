/*
 * Drives the scene camera from mouse input: the scroll wheel moves the camera along its local z
 * axis, the middle button drags the rig across its local x/z plane, and the right button yaws the
 * rig and pitches m_cameraNode. Update skips all three whenever a ray from the UI camera hits a
 * collider, so input over UI widgets never moves the camera.
 */
using UnityEngine;

public class SDToolCamera : FFMonoBehaviour {
	private static SDToolCamera instance;
	static public SDToolCamera Instance
	{
		get
		{
			return instance;
		}
	}

	public Camera m_mainCamera;
	public GameObject m_cameraNode;

	private float m_fovSpeed = 1.0f;

	private Vector3 m_moveDragOrigin;
	private Vector3 m_rotDragOrigin;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public void Update() 
	{
		if(UICamera.currentCamera == null) {
			return;
		}

		Ray popupMenuRay = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit popupMenuRayHit = new RaycastHit();
		bool isHitPopupMenuRay = Physics.Raycast(popupMenuRay, out popupMenuRayHit);

		if(isHitPopupMenuRay) {
			return;
		}	

		ProcessZoom();

		ProcessMove();
		ProcessRot();
	}

	void ProcessRot()
	{
		// <-- camera rotate
		if (Input.GetMouseButtonDown(1))
		{
			m_rotDragOrigin = Input.mousePosition;
			return;
		}

		if (!Input.GetMouseButton(1)) return;

		// The mouse movement since the last frame becomes a viewport fraction scaled by 150
		// degrees; a drag of half the screen width to the right gives pos.x 0.5 and a 75 degree
		// yaw.
		Vector3 pos = m_mainCamera.ScreenToViewportPoint(Input.mousePosition - m_rotDragOrigin);

		transform.Rotate(0, pos.x * 150, 0);
		m_cameraNode.transform.Rotate(-pos.y * 150, 0, 0);

		m_rotDragOrigin = Input.mousePosition;
		// camera rotate -->
	}

	void ProcessMove()
	{
		// <-- camera move
		if (Input.GetMouseButtonDown(2))
		{
			m_moveDragOrigin = Input.mousePosition;
			return;
		}

		if (!Input.GetMouseButton(2)) return;

	
		Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - m_moveDragOrigin);
		pos.x = -pos.x;
		pos.z = -pos.y;
		pos.y = 0;
		// Normalizing drops the drag size, so any nonzero drag moves the rig 0.3 units per frame
		// in the drag direction.
		pos.Normalize();

		pos *= 0.3f;

		transform.Translate(pos, Space.Self);

		m_moveDragOrigin = Input.mousePosition;
		
		// Camera move -->
	}

	void ProcessZoom()
	{
		Vector3 pos = m_mainCamera.transform.localPosition;

		if (Input.GetAxis("Mouse ScrollWheel") < 0) // back
		{
			pos.z -= m_fovSpeed;
		}
		if (Input.GetAxis("Mouse ScrollWheel") > 0) // forward
		{
			pos.z += m_fovSpeed;
		}
		m_mainCamera.transform.localPosition = pos;
	}
}
