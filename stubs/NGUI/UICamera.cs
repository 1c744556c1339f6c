// Stand-in for the UI toolkit: the event camera; mainCamera is the first enabled one, currentCamera the one that last handled input.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();

	public static Camera currentCamera;

	public static Camera mainCamera
	{
		get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Update()
	{
		currentCamera = GetComponent<Camera>();
	}
}
