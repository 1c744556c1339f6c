/*
 * Singleton network-wait prefab: the first instance to wake becomes Instance, and later ones stay
 * unregistered.
 */
using UnityEngine;

public class WaitNetwork : Prefab2D {
	private static WaitNetwork instance;

	public static WaitNetwork Instance
	{
		get {
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		if (instance != null)
		{
			return;
		}
		instance = this;
	}
}
