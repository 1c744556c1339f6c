/*
 * Holds a CustomLabel reference; Update also runs in edit mode but does nothing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[ExecuteInEditMode]
public class VersionLabel : MonoBehaviour {
	public CustomLabel m_text;

	public void Update()
	{
	}
}
