/*
 * A skill event that flies one projectile at each target of the current attack. Init reads model,
 * hit effect, timing, sound and arc height from XML attributes. StartEffect builds a delayed entry
 * per target. UpateFrame spawns each projectile when its delay runs out and moves it along
 * Util.Bezier3 from a shared start point, through a raised midpoint, to the target. On arrival it
 * applies the hit, and the event ends once no entries remain.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ProjectileEvent : BasicSkillEvent
{
	public class ProjectileInfo
	{
		public Unit         _target;
		public Vector3      _centerPos;
		public GameObject   _projectile;
		public float        _currTime;

		/// <summary>
		/// Seconds still to wait before this projectile is spawned; counted down each frame.
		/// </summary>
		public float        _elapsedTime;
		/// <summary>
		/// Set once the projectile object exists; only entries with this set are moved.
		/// </summary>
		public bool         _completeSetting;
	}
	
	private List<ProjectileInfo>	m_infoList = new List<ProjectileInfo>();
	
	private string  m_modelName;
	private string  m_hitEffectName;
	
	/// <summary>
	/// Holds the reciprocal of the Time attribute, so progress reaches 1 after Time seconds. For
	/// example, Time 0.5 gives 2 per second.
	/// </summary>
	private float   m_speedTime;
	private string  m_soundName;
	/// <summary>
	/// Kept as text because it may be "Random" instead of a number; it is parsed per target in
	/// StartEffect.
	/// </summary>
	private string	m_elapsedTime = "0";
	
	private float   m_currTime;
	private float	m_height;
	private float	m_startPosY;

	private Vector3	m_startPos;
	private Unit	m_owner;

	public ProjectileEvent()
	{

	}
	
	public override void Init(XmlNode node)
	{
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Name":
				{
					m_modelName = attr.Value;
				}
				break;
				case "HitEffect":
				{
					m_hitEffectName = attr.Value;
				}
				break;
				case "StartPosY":
				{
					// float.Parse throws on text that is not a number, so a malformed attribute
					// stops Init.
					m_startPosY = float.Parse (attr.Value);
				}
				break;
				case "Time":
				{
					float time = float.Parse (attr.Value);
					m_speedTime = 1.0f / time;
				}
				break;
				case "ElapsedTime":
				{
					m_elapsedTime = attr.Value;
				}
				break;
				case "Sound":
				{
					m_soundName = attr.Value;
				}
				break;
				case "Height":
				{
					m_height = float.Parse(attr.Value);
				}
				break;
				default:
				{
					Debug.Log (string.Format ("{0} invalid Data!!", attr.Name));
				}
				break;
			}
		}
	}	
	
	public override void UpateFrame (float value)
	{
		if (m_endSkillAttributeEffect)
			return;

		for (int i = 0; i < m_infoList.Count; ++i)
		{
			ProjectileInfo info = m_infoList[i];
			if (info._completeSetting)
				continue;

			info._elapsedTime -= Time.deltaTime;
			if (info._elapsedTime > 0.0f)
				continue;

			info._projectile = ResourceManager.Instance.ClonePrefab (m_modelName);
			info._projectile.transform.position = m_startPos;
			info._projectile.transform.LookAt (info._target.modelPos);

			SoundManager.Instance.PlayActionSound (m_soundName);

			info._completeSetting = true;
		}

		m_currTime += m_speedTime * Time.deltaTime;
		// Walks backwards so RemoveAt does not skip the entry after a removed one.
		for (int i = m_infoList.Count - 1; i >= 0; --i)
		{
			ProjectileInfo info = m_infoList[i];
			if (false == info._completeSetting)
				continue;

			info._currTime += m_speedTime * Time.deltaTime;

			// The target's model position is read every frame, so the curve's end follows a target
			// that moves.
			info._projectile.transform.position = Util.Bezier3 (m_startPos, m_infoList[i]._centerPos, m_infoList[i]._target.modelPos, info._currTime);

			if (info._currTime >= 1.0f)
			{
				m_owner.StartAttackTag (info._target);
				info._target.PlayEffect (m_hitEffectName);
				
				GameObject.Destroy (info._projectile.gameObject);
				m_infoList.RemoveAt (i);
			}
		}

		// With no targets, StartEffect adds nothing and the event ends on its first update.
		if (m_infoList.Count == 0)
		{
			m_endSkillAttributeEffect = true;
		}
	}
	
	public override void StartEffect ()
	{
		m_currTime = 0.0f;
		m_endSkillAttributeEffect = false;

		m_owner = SkillManager.Instance.m_attacker;
		List<Unit> unitList = SkillManager.Instance.GetTargetList ();
		for (int i = 0; i < unitList.Count; ++i)
		{
			ProjectileInfo info = new ProjectileInfo();
			info._target = unitList[i];

			// Every projectile starts from the attacker's model, raised by StartPosY.
			m_startPos = m_owner.modelPos;
			m_startPos.y += m_startPosY;

			info._centerPos = (m_startPos + info._target.modelPos) * 0.5f;
			// The midpoint's y becomes Height itself and not an offset from the ends.
			info._centerPos.y = m_height;

			if (m_elapsedTime != "Random")
			{
				info._elapsedTime = float.Parse (m_elapsedTime);
			}
			else
			{
				// The int overload excludes 11, so the delay is 0.0 to 1.0 seconds in tenths. For
				// example, a roll of 7 gives 0.7.
				int temp = UnityEngine.Random.Range (0, 11);
				info._elapsedTime = temp * 0.1f;
			}

			m_infoList.Add (info);
		}
	}
}
