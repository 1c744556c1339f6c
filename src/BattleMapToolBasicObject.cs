using UnityEngine;

/// <summary>
/// Anything the map tool can pick with a click: tile, prop, spawn or waypoint. A picked object
/// wears the selection material until Reset gives back its own look.
/// </summary>
public class BattleMapToolBasicObject : FFMonoBehaviour
{
	protected Renderer m_renderer;
	// 선택되지 않았을 때의 재질
	protected Material m_material;

	public override void Awake ()
	{
		base.Awake ();

		// Props carry their mesh on a child, so the first renderer below is the one shown.
		m_renderer = GetComponentInChildren<Renderer> ();
		if (m_renderer != null)
		{
			m_material = m_renderer.material;
		}
	}

	public void Click ()
	{
		SetMaterial ((Material)Resources.Load ("Materials/Tile/Editor/SelectTile"));
	}

	public void Reset ()
	{
		SetMaterial (m_material);
	}

	protected void SetMaterial (Material material)
	{
		if (m_renderer != null)
		{
			m_renderer.material = material;
		}
	}

	public virtual bool IsTile ()
	{
		return false;
	}

	public virtual bool IsMapObject ()
	{
		return false;
	}

	public virtual bool IsGenObject ()
	{
		return false;
	}

	public virtual bool IsWayPoint ()
	{
		return false;
	}
}
