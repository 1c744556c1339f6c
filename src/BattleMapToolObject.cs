using UnityEngine;

/// <summary>
/// A placed prop: the prefab name it was cloned from, and its turn about the y axis in degrees.
/// </summary>
public class BattleMapToolObject : BattleMapToolBasicObject
{
	int m_angle = 0;

	public string mapObjectName { get; set; }

	public int angle
	{
		get { return m_angle; }
	}

	public Vector3 pos
	{
		get { return transform.position; }
	}

	public override void Awake ()
	{
		base.Awake ();

		gameObject.tag = "MapObject";
	}

	public void RotateObject (int rotateAngle)
	{
		m_angle = (m_angle + rotateAngle) % 360;

		transform.Rotate (new Vector3 (0, rotateAngle, 0));
	}

	public override bool IsMapObject ()
	{
		return true;
	}
}
