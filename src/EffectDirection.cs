/*
 * Direction step that spawns a named effect prefab when triggered. The clone is parented under a
 * holder object, m_effectPosObject, at zero local offset. The holder is then placed according to
 * m_attachIndex. The Attacker, Defender and Weapon cases copy a pose once. The *Attach cases
 * parent the holder so the effect follows the unit or the weapon bone. The step ends once the
 * clone no longer exists, and destroying the holder removes the effect with it.
 */
using UnityEngine;

public class EffectDirection : DirectionBasic 
{	
	public GameObject m_effectPosObject;
	public string m_effectName;
	public EffectAttachIndex m_attachIndex;
	
	private GameObject m_effect;

	public override void Release()
	{
		Object.Destroy(m_effectPosObject);
	}
	
	public void SetEffectDirection(EffectAttachIndex index, string effectName, Vector3 localPos)
	{				
		m_attachIndex = index;
		
		// The holder is created only once and reused across calls. Its name is overwritten with
		// the effect name.
		if(m_effectPosObject == null)
		{
			m_effectPosObject = new GameObject("EffectPos");
			m_effectPosObject.name = effectName;
		}
		
		m_effectName = effectName;
	}
	
	public override void ShowInfo()
	{
		Debug.Log(string.Format("Effect : {0}", m_effectName));
	}
		
	public override void Play()
	{		
		// If the prefab cannot be cloned, m_effect stays null, and ProcessPlay then ends the step
		// on its first call.
		m_effect = ResourceManager.Instance.ClonePrefab(m_effectName);	
		
		if(m_effect == null)
		{
			Debug.Log(string.Format("Not Find Effect = [{0}]", m_effectName));
			return;
		}		
		
		m_effect.transform.parent = m_effectPosObject.transform; 		
		m_effect.transform.localPosition = Vector3.zero;
		m_effect.transform.localRotation = Quaternion.identity;
							
		switch(m_attachIndex)
		{
			// Copies the attacker's pose once without parenting, so the effect does not follow
			// later movement.
			case EffectAttachIndex.Attacker:
				m_effectPosObject.transform.localPosition = SkillManager.Instance.m_attacker.modelPos;
				m_effectPosObject.transform.rotation	  = SkillManager.Instance.m_attacker.m_transform.rotation;
			break;
			
			case EffectAttachIndex.Defender:
				// With no defender, the holder keeps whatever pose it already had.
				if(SkillManager.Instance.m_defender)
				{
					m_effectPosObject.transform.localPosition = SkillManager.Instance.m_defender.modelPos;
					m_effectPosObject.transform.rotation	  = SkillManager.Instance.m_defender.m_transform.rotation;
				}
			break;
			
			case EffectAttachIndex.Weapon:
			{
				// Looks up the "weapon_dummy" bone under the attacker. If the bone is missing, the
				// holder is left unplaced.
				Transform weaponBone = Util.GetTransformByName(SkillManager.Instance.m_attacker.m_transform, "weapon_dummy");
			
				if(weaponBone)
				{
					m_effectPosObject.transform.localPosition = weaponBone.position;
					m_effectPosObject.transform.rotation      = weaponBone.rotation;
				}
			}
			break;
			
			case EffectAttachIndex.AttackerAttach:
				m_effectPosObject.transform.parent = SkillManager.Instance.m_attacker.m_transform;
				m_effectPosObject.transform.localPosition = Vector3.zero;
				m_effectPosObject.transform.localRotation = Quaternion.identity;
			break;
			
			case EffectAttachIndex.DefenderAttach:
				// Without a defender there is no parent change, but the local pose is still reset
				// to zero.
				if(SkillManager.Instance.m_defender)
					m_effectPosObject.transform.parent = SkillManager.Instance.m_defender.m_transform;
				
				m_effectPosObject.transform.localPosition = Vector3.zero;
				m_effectPosObject.transform.localRotation = Quaternion.identity;
			break;
			
			case EffectAttachIndex.WeaponAttach:
			{
				Transform weaponBone = Util.GetTransformByName(SkillManager.Instance.m_attacker.m_transform, "weapon_dummy");
			
				if(weaponBone)
				{
					m_effectPosObject.transform.parent = weaponBone;
									
					m_effectPosObject.transform.localPosition = Vector3.zero;
					m_effectPosObject.transform.localRotation = Quaternion.identity;
				}
			}
			break;
			
			default:				
				Debug.Log(string.Format("Invalid Effect={0}", m_attachIndex));
			break;
		}
	}
	
	public override void ProcessPlay(float value)
	{
		// Unity's overloaded null check also treats a destroyed object as null. So the step ends
		// once the spawned effect destroys itself or failed to load.
		if(m_end)
			return;
				
		if(m_effect == null)
		{
			m_end = true;
		}
	}
	
	public override void DirectionEnd()
	{
		// Destroying the holder also destroys the effect parented under it.
		Object.Destroy(m_effectPosObject);
	}
}
