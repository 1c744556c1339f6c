/*
 * A skill event that jitters one or more transforms for Time seconds. StartEffect picks what to
 * shake from the Target attribute and records each transform's local position. The choices are
 * each defender's model, the Model child of the attacker's left or right hand, or else the
 * attacker's model. UpateFrame alternates random offsets and resets every frame. When the time
 * runs out, SetEnd puts every transform back and clears the list.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ShakingEvent : BasicSkillEvent
{
	public class ShakingInfo
	{
		public Transform	ownerTransform;
		public Vector3		startPos;
	}

	private List<ShakingInfo>	m_targetList = new List<ShakingInfo>();
	
	private int		m_power;
	private float	m_time;
	private float	m_currTime;	
	/// <summary>
	/// One flag shared by all targets, so they offset and reset on the same frames.
	/// </summary>
	private bool	m_shakingApply;

	private string	m_targetString;
	
	public ShakingEvent()
	{
		
	}
	
	public override void Init(XmlNode node)
	{
		foreach (XmlAttribute attr in node.Attributes)
		{
			switch (attr.Name)
			{
				case "Target":
				{
					m_targetString = attr.Value;
				}
				break;
				case "Power":
				{
					m_power = int.Parse(attr.Value);
				}
				break;				
				case "Time":
				{
					m_time = float.Parse(attr.Value);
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

		m_currTime += Time.deltaTime;
		// When the elapsed seconds reach Time, SetEnd restores positions and the frame does no
		// shaking.
		if (m_currTime >= m_time)
		{
			SetEnd ();
			return;
		}
		
		ProcessShaking ();
	}

	public void ProcessShaking()
	{
		m_shakingApply = !m_shakingApply;
		for (int i = 0; i < m_targetList.Count; ++i)
		{
			if (m_shakingApply == false)
			{
				int		rnd_index 	= 0; rnd_index = UnityEngine.Random.Range(0, 8);
				// Uses the int overload, whose upper bound is exclusive. With Power 3 it yields 0
				// to 29, so offsets run from 0.00 to 0.29. With Power 0 the offset is always 0.
				float	power		= UnityEngine.Random.Range(0, m_power*10);

				power /= 100.0f;
				
				Vector3 applyPos = m_targetList[i].ownerTransform.localPosition;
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
				
				m_targetList[i].ownerTransform.localPosition = applyPos;
			}
			else
			{
				m_targetList[i].ownerTransform.localPosition = m_targetList[i].startPos;
			}
		}
	}

	public override void StartEffect ()
	{
		m_endSkillAttributeEffect = false;
		
		// Matching is exact. Any other Target value, including none, shakes the attacker's model.
		if (m_targetString == "Defender")
		{
			for (int i = 0; i < SkillManager.Instance.GetTargetList().Count; ++i) 
			{
				ShakingInfo info = new ShakingInfo();
				
				info.ownerTransform = SkillManager.Instance.GetTargetList()[i].m_model.transform;
				info.startPos = info.ownerTransform.localPosition;
				
				m_targetList.Add(info);
			}
		}
		else if (m_targetString == "WeaponL")
		{
			Transform modelTransform = Util.GetTransformByName(SkillManager.Instance.m_attacker.m_lHand.transform, "Model");
			// If the hand has no Model child, nothing shakes, but the event still runs until Time
			// passes.
			if (modelTransform)
			{
				ShakingInfo info = new ShakingInfo();
				
				info.ownerTransform = modelTransform;
				info.startPos = info.ownerTransform.localPosition;
				
				m_targetList.Add(info);
			}
		}
		else if (m_targetString == "WeaponR")
		{
			Transform modelTransform = Util.GetTransformByName(SkillManager.Instance.m_attacker.m_rHand.transform, "Model");
			if (modelTransform)
			{
				ShakingInfo info = new ShakingInfo();
				
				info.ownerTransform = modelTransform;
				info.startPos = info.ownerTransform.localPosition;
				
				m_targetList.Add(info);
			}
		}
		else
		{
			ShakingInfo info = new ShakingInfo();
			
			info.ownerTransform = SkillManager.Instance.m_attacker.m_model.transform;
			info.startPos = info.ownerTransform.localPosition;
			
			m_targetList.Add(info);
		}
	}

	public override void SetEnd ()
	{
		for (int i = 0; i < m_targetList.Count; ++i)
		{
			m_targetList[i].ownerTransform.localPosition = m_targetList[i].startPos;
		}
		
		// StartEffect appends to the list, so it must be emptied here before the event starts
		// again.
		m_targetList.Clear();
		
		// Resetting the timer lets the next run count a fresh Time.
		m_currTime					= 0.0f;
		m_endSkillAttributeEffect	= true;
	}
}
