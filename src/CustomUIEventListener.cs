using UnityEngine;

/// <summary>
/// Holds no state. Start and Update do nothing when Unity calls them.
/// </summary>
public class CustomUIEventListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
