/*
 * Runs a single battle camera rig. Awake registers the instance, builds the shake and zoom helpers
 * and applies the default yaw, pitch and back offset. SelectObject, SelectPos and GenPos each
 * start a short glide from the current position to a target, and Update advances that glide every
 * frame. While the selected unit is in the MOVE state, Update keeps pointing the glide at it, then
 * follows it directly once the glide is done. SetPos jumps at once, and MoveCamera drags within
 * limits read from TileManager. m_completeMove is the shared flag that picks gliding or following.
 */
using System;
using UnityEngine;

public class BattleCamera : FFMonoBehaviour
{
	public static BattleCamera Instance
	{
		get
		{
			return BattleCamera.instance;
		}
	}

	/// <summary>
	/// Instance is only set here, so it returns null for code that runs before this Awake. The
	/// default rotation and offset fields are read once at this point; later edits to them do
	/// nothing, except through the defaultYRotValue setter.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		BattleCamera.instance = this;
		this.m_cameraShaking = new CameraShaking();
		this.m_cameraShaking.Init(this.m_mainCamera);
		this.m_cameraZoom = new CameraZoom();

		this.m_myTransform = base.transform;
		this.m_myTransform.localRotation = Quaternion.Euler(0, m_defaultYRotValue, 0);

		this.m_rotateCameraNode.transform.localRotation = Quaternion.Euler(m_defaultRotateValue, 0, 0);
		this.m_destCameraNode.transform.localPosition = new Vector3(0f, 0f, m_defaultDestValue);
	}

	public void Update()
	{
		// Both helpers run before the main camera's local rotation is reset, so no rotation left
		// on that camera carries into the next frame.
		this.m_cameraZoom.Process();
		this.m_cameraShaking.Process();
		// Clear Camera Node Rotation
		BattleCamera.Instance.mainCamera.transform.localRotation = Quaternion.identity;

		// MoveTime Lerp 
		if (!this.m_completeMove)
		{
			// The factor 3 makes a glide last about a third of a second: at 60 frames per second
			// each frame adds 0.05, so arrival comes on the 20th frame.
			this.m_moveLerpTime += Time.deltaTime * 3f;

			// The start point stays fixed while the target may change each frame, so a moving unit
			// is tracked by blending toward its latest position; Lerp clamps t at 1.
			this.m_myTransform.position = Vector3.Lerp(this.m_startPos, this.m_moveCameraPos, this.m_moveLerpTime);

			if (this.m_moveLerpTime >= 1f)
			{
				this.m_myTransform.position = this.m_moveCameraPos;
				this.m_completeMove = true;
				// Zeroed after arrival.
				this.m_moveCameraPos = Vector3.zero;
			}

			// This runs after the arrival check, so on the arrival frame the target is set to the
			// unit's position again.
			if (this.m_selectObject && this.m_selectObject.IsCurrState(UnitState.MOVE))
			{
				this.m_moveCameraPos = this.m_selectObject.pos;
			}
		}
		else if (this.m_selectObject && this.m_selectObject.IsCurrState(UnitState.MOVE))
		{
			// After arrival the camera sits exactly on the moving unit each frame instead of
			// blending.
			this.m_myTransform.position = this.m_selectObject.pos;
		}
	}

	public void SetPos(Vector3 pos)
	{
		this.m_myTransform.position = pos;
		// Marking the move complete stops any glide in progress from pulling the camera back
		// toward its old target.
		this.m_completeMove = true;
	}

	// 유닛
	public void SelectObject(Unit selectObject)
	{
		// A null unit is ignored and the previous selection stays; otherwise the glide restarts
		// from wherever the camera is now, even mid-glide.
		if (selectObject == null)
			return;

		this.m_selectObject = selectObject;
		this.m_startPos = this.m_myTransform.position;
		this.m_moveCameraPos = m_selectObject.pos;
		this.m_completeMove = false;
		this.m_moveLerpTime = 0f;
	}

	// 위치 셀렉트
	public void SelectPos(Vector3 pos)
	{
		// The selected unit is not cleared, so if it is in the MOVE state Update retargets the
		// glide to it and this position is overridden.
		this.m_startPos = this.m_myTransform.position;
		this.m_moveCameraPos = pos;
		this.m_completeMove = false;
		this.m_moveLerpTime = 0f;
	}

	// z위치만 가져온다.
	public void GenPos(Vector3 pos)
	{
		this.m_startPos = this.m_myTransform.position;
		// Keeps the pending target's x (or the current x once arrived) and sets y to 0; only z is taken from pos.
		this.m_moveCameraPos = new Vector3(this.m_completeMove ? this.m_myTransform.position.x : this.m_moveCameraPos.x, 0, pos.z);
		this.m_completeMove = false;		
		this.m_moveLerpTime = 0f;
	}

	public bool IsMoveComplete()
	{
		return this.m_completeMove;
	}

	public void MoveCamera(Vector3 direction)
	{
		// Screen x and y of the drag become negated world x and z, so a drag of (2, 1) from x 5, z
		// 5 gives x 3, z 4 before clamping; y is untouched.
		var dragOffset = new Vector3(-direction.x, 0f, -direction.y);
		var tempPos = this.m_myTransform.position;
		tempPos += dragOffset;

		if (tempPos.x <= 0f)
		{
			tempPos.x = 0f;
		}

		if (tempPos.x >= TileManager.Instance.m_bottom * TileManager.Instance.m_tileSize)
		{
			tempPos.x = TileManager.Instance.m_bottom * TileManager.Instance.m_tileSize;
		}

		if (tempPos.z <= 0f)
		{
			tempPos.z = 0f;
		}

		if (tempPos.z >= TileManager.Instance.m_right + TileManager.Instance.m_tileSize)
		{
			tempPos.z = TileManager.Instance.m_right + TileManager.Instance.m_tileSize;
		}

		// m_completeMove is not changed, so a glide still in progress overrides this drag on the
		// next Update.
		this.m_myTransform.position = tempPos;
	}

	public void SetEffectCameraZoom(Boolean active, float movingFactor = 0)
	{
		this.m_cameraZoom.SetEffectCameraZoom(active, movingFactor);
	}

	public void ResetCameraZoom()
	{
		this.m_cameraZoom.ResetCameraZoom();
	}

	public void SetCameraShaking(Int32 power, Single time)
	{
		this.m_cameraShaking.SetCameraShaking(power, time);
	}

	public Camera mainCamera
	{
		get
		{
			return this.m_mainCamera;
		}
	}

	public GameObject rotateNode
	{
		get
		{
			return this.m_rotateCameraNode;
		}
	}

	public GameObject destNode
	{
		get
		{
			return this.m_destCameraNode;
		}
	}

	public Unit selectUnit
	{
		get
		{
			return this.m_selectObject;
		}
	}

	public float defaultYRotValue
	{
		get => this.m_defaultYRotValue;
		set
		{
			this.m_defaultYRotValue = value;
			// Unlike Awake, which sets the local rotation, this sets the world rotation, and it
			// does so immediately.
			this.m_myTransform.rotation = Quaternion.Euler(0f, m_defaultYRotValue, 0f);
		}
	}

	private static BattleCamera instance;

	private CameraShaking m_cameraShaking;
	private CameraZoom m_cameraZoom;
	private Unit m_selectObject;
	private Transform m_myTransform;
	private Boolean m_completeMove;
	private Single m_moveLerpTime;
	private Vector3 m_startPos;

	public Camera m_mainCamera;
	public GameObject m_rotateCameraNode;
	public GameObject m_destCameraNode;

	private Vector3 m_moveCameraPos = new Vector3();
	public float m_defaultYRotValue = 300;
	public float m_defaultRotateValue = 35;
	public float m_defaultDestValue = -13;
}
