// Stand-in for the weapon-trail plug-in: holds its material and trail name and draws nothing.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	public Material material;

	string m_trailName;

	public void SetTrail(string trailName)
	{
		m_trailName = trailName;
	}
}
