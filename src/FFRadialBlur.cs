using UnityEngine;

/// <summary>
/// Radial blur post effect on a camera. FFPostFxManager switches it on and sets its centre and
/// width on the blur material; nothing is drawn here.
/// </summary>
public class FFRadialBlur : MonoBehaviour
{
	Material m_material;

	public Material materials
	{
		get
		{
			if (m_material == null)
			{
				m_material = (Material)Resources.Load("Materials/RadialBlur");
			}
			return m_material;
		}
	}
}
