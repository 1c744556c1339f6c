/*
 * Positions a popup menu over a clicked object and hides it on any mouse press that does not hit a
 * UI collider.
 */
using UnityEngine;

public class SDToolTilePopUpMenu : MonoBehaviour {
	public UIImageButton m_levelUp;

	public Camera m_uiCam;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(UICamera.currentCamera == null) {
			return;
		}

		Ray popupMenuRay = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit popupMenuRayHit = new RaycastHit();
		bool isHitPopupMenuRay = Physics.Raycast(popupMenuRay, out popupMenuRayHit);

		if(isHitPopupMenuRay) {
			return;
		}

		if(Input.GetMouseButtonDown(0)
			|| Input.GetMouseButtonDown(1)
			|| Input.GetMouseButtonDown(2)) {
			Show(false);
		}
	}

	public void Show(bool show, GameObject clickObject = null)
	{
		if(show) {
			gameObject.SetActive(true);
			// The object's viewport position in the main camera is mapped into UI camera world
			// space with z set to 0, so the popup sits over the object on screen; clickObject must
			// not be null here.
			Vector3 viewPostion = Camera.main.WorldToViewportPoint(clickObject.transform.position);
			viewPostion.z = 0;
			Vector3 popupPos = m_uiCam.ViewportToWorldPoint(viewPostion);
			transform.position = popupPos;
		} else {
			gameObject.SetActive(false);
		}
	}
}
