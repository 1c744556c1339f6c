/*
 * Holds a unit in a charging state for a delayed skill. Enter records the skill in use and marks
 * every tile in its radius with a point effect. It also spawns a casting circle and a dotted line
 * from the unit to the target tile, and stores the model's resting local position. Each frame the
 * line start follows the unit and the model jitters around the resting position. StartTurn selects
 * the stored skill again and sends the unit into ATTACK on the stored tile. Exit destroys every
 * spawned effect, zeroes the connection turn and puts the model back at rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastingState : StateMachine
{
	public struct CastingInfo
	{
		public Tile		_tile;
		public GameObject _effect;		
	};
	
	/// <summary>
	/// Pairs each tile in the skill radius with its marker effect, so Exit can destroy every marker
	/// and then empty the list.
	/// </summary>
	private List<CastingInfo>	m_castingTileList = new List<CastingInfo>();
	
	private Tile	m_targetTile;
	private GameObject	m_castingEffectObject;
	private SkillLineRenderer	m_lineRenderer;

	private SkillInfo	m_castingSkillInfo;

	private bool	m_shakingApply = false;
	/// <summary>
	/// The model's local position at Enter. Shaking offsets from it, and Exit restores it.
	/// </summary>
	private Vector3	m_starPos;
	
	public override void Enter ()
	{
		SoundManager.Instance.PlayActionSound ("Casting");

		m_castingEffectObject = m_owner.PlayEffect ("CastingCircle");	
		
		m_targetTile = m_owner._skillTile;
		
		m_castingSkillInfo = m_owner.unitStatus.GetSkillInfoByCurrUse();

		List<Tile> affectedTileList = new List<Tile>();
		// Fills the list with the tiles within _radiusSize of the target tile, also passing the
		// owner's current tile.
		TileManager.Instance.pathFinding.CollectTileListByRange (affectedTileList, m_targetTile, m_owner.GetCurrTile(), m_castingSkillInfo.GetSkillLevelData()._radiusSize);
		
		for (int i = 0; i < affectedTileList.Count; ++i)
		{
			CastingInfo info; info = new CastingInfo();
			
			info._tile		= affectedTileList[i];
			info._effect	= affectedTileList[i].PlayEffect ("CastingPoint");
			
			m_castingTileList.Add (info);
		}
		
		affectedTileList.Clear();
		affectedTileList = null;
		
		m_starPos = m_owner._modelTransform.localPosition;
		
		GameObject obj	= ResourceManager.Instance.ClonePrefab("SkillLineRendererDefault");
		m_lineRenderer	= obj.gameObject.GetComponent<SkillLineRenderer>();
		
		m_lineRenderer.SetStart (m_owner.pos);		
		// Line height is taken from the unit's z coordinate.
		m_lineRenderer.SetHeight (m_owner.pos.z);
		
		m_lineRenderer.SetWidth (0.1f, 0.1f);
		
		m_lineRenderer.SetTexture ("dot2");
		m_lineRenderer.SetAniSpeed (0.0f);
		
		m_lineRenderer.SetTexNum (6.0f, 1.0f);
		m_lineRenderer.SetUvAnimation (1.0f, 1.0f);
		m_lineRenderer.SetOffsetSpeed (0.05f);
		
		m_lineRenderer.Show (true);
	}

	public override void Exit ()
	{
		if (m_lineRenderer)
			GameObject.Destroy (m_lineRenderer.gameObject);
		
		if (m_castingEffectObject)
			GameObject.Destroy (m_castingEffectObject);
		
		m_owner._statusSwitch._connectionTurn = 0;
		m_owner._modelTransform.localPosition = m_starPos;

		for (int i = 0; i < m_castingTileList.Count; ++i)
			GameObject.Destroy (m_castingTileList[i]._effect);
		
		m_castingTileList.Clear();
	}
	
	public override void UpdateFrame ()
	{
		if (m_lineRenderer)
		{
			m_lineRenderer.SetStart (m_owner.pos);
			m_lineRenderer.ProcessEnd (m_targetTile.pos);
		}

		ProcessShaking ();
	}

	public void ProcessShaking()
	{
		// The flag flips on every call, starting from false. The first call therefore snaps the
		// model back to m_starPos, the next one offsets it, and so on. Each offset is applied to
		// the resting position and never to a previous offset.
		m_shakingApply = !m_shakingApply;
		if (m_shakingApply == false)
		{
			int		rnd_index 	= 0; rnd_index = UnityEngine.Random.Range(0, 8);
			// power is a random 0 to 8 divided by 100, so each step moves the model at most 0.08
			// along x and/or z. For example, index 5 with a roll of 4.0 moves it +0.04 on both
			// axes.
			float	power		= UnityEngine.Random.Range(0.0f, 8.0f);

			power /= 100.0f;
			
			Vector3 applyPos = m_owner._modelTransform.localPosition;
			// The eight indices cover four diagonal and four single-axis directions around the
			// model.
			switch (rnd_index)
			{
				case 0:
				{
					applyPos.x -= power;
					applyPos.z -= power;
				}
				break;
				
				case 1:
				{
					applyPos.x -= power;
				}
				break;
				
				case 2:
				{
					applyPos.x -= power;
					applyPos.z += power;
				}
				break;
				
				case 3:
				{
					applyPos.z -= power;
				}
				break;
				
				case 4:
				{
					applyPos.z += power;
				}
				break;
				
				case 5:
				{
					applyPos.x += power;
					applyPos.z += power;
				}
				break;
				
				case 6:
				{
					applyPos.x += power;
				}
				break;
				
				case 7:
				{
					applyPos.x += power;
					applyPos.z -= power;
				}
				break;
			}
			
			m_owner._modelTransform.localPosition = applyPos;
		}
		else
		{
			m_owner._modelTransform.localPosition = m_starPos;
		}
	}

	public override void StartTurn ()
	{
		// Restores the unit's skill choice and tiles as they were when casting began: the move
		// tile becomes the tile it stands on and the skill tile goes back to the cast target.
		// ATTACK reads both.
		m_owner.ClickSkill (m_castingSkillInfo);
		
		m_owner._moveTile = m_owner.GetCurrTile();
		m_owner._skillTile = m_targetTile;
		
		m_owner.SetState (UnitState.ATTACK);
	}
}
