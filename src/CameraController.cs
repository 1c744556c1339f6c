using UnityEngine;

/// <summary>
/// Drags the battle camera across the map with the finger. Made on first use in the battle scene;
/// quests and the end of the battle switch it off.
/// </summary>
public class CameraController : FFMonoBehaviour
{
	static CameraController instance;
	public static CameraController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("CameraController").AddComponent<CameraController>();
			}
			return instance;
		}
	}

	// 화면 한 폭을 끌면 움직이는 거리
	const float MOVE_SCALE = 20.0f;

	bool m_drag;
	Vector3 m_dragOrigin;

	public override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		instance = null;
	}

	void Update()
	{
		if (Input.GetMouseButton(0) == false)
		{
			m_drag = false;
			return;
		}

		if (m_drag == false)
		{
			// A press on the UI does not move the camera.
			RaycastHit rayHit;
			if (Physics.Raycast(UICamera.currentCamera.ScreenPointToRay(Input.mousePosition), out rayHit))
			{
				return;
			}
			m_drag = true;
			m_dragOrigin = Input.mousePosition;
			return;
		}

		Vector3 move = BattleCamera.Instance.mainCamera.ScreenToViewportPoint(Input.mousePosition - m_dragOrigin);
		m_dragOrigin = Input.mousePosition;
		if (move == Vector3.zero)
		{
			return;
		}

		BattleCamera.Instance.MoveCamera(move * MOVE_SCALE);
	}
}
