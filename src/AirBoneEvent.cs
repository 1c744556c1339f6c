/*
 * Lifts every unit chosen at start into the air and drops it back on the spot where it stood.
 * StartEffect fills m_targetList with one record per unit and cancels each unit's casting.
 * UpateFrame then moves all records together through Util.Bezier3 using one shared progress value.
 * SetEnd clears the records and the progress once it reaches 1. Init must run first, because the
 * Time attribute sets the progress rate.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class AirBoneEvent : BasicSkillEvent
{
    /// <summary>
    /// Path of one lifted unit. Start and target are the same position, so only the raised center
    /// gives the motion its height.
    /// </summary>
    public class AirBoneInfo
    {
        public Unit _owner;

        public Vector3 _startPos;
        public Vector3 _centerPos;
        public Vector3 _targetPos;
    }
    
    /// <summary>
    /// Shared progress from 0 to 1, which may pass 1 on the last frame, for every unit in
    /// m_targetList.
    /// </summary>
    float m_currTime = 0f;
    float m_frameTime = 0f;

    List<AirBoneInfo> m_targetList = new List<AirBoneInfo>();

    float m_height;

    string m_targetString;

    public override void Init(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;

        foreach(XmlAttribute attribute in attributes)
        {
            switch(attribute.Name)
            {
                case "Target":
                {
                    m_targetString = attribute.Value;                                        
                }
                break;

                case "Time":
                {
                    float duration = float.Parse(attribute.Value);
                    // Progress per second is the reciprocal of Time: Time 0.5 gives 2, so progress
                    // reaches 1 after half a second of frames. Time 0 gives an infinite float
                    // rate, which ends the motion on the first frame.
                    m_frameTime = 1.0f / duration;
                }
                break;

                case "Height":
                {
                    m_height = float.Parse(attribute.Value);
                }
                break;

                default:
                    Debug.Log(string.Format("{0} invalid Data!!", attribute.Name)); 
                break;
            }
        }
    }
    public override void UpateFrame(float value)
    {
        if(m_endSkillAttributeEffect)
            return;

        // The value argument is not used; progress comes from Time.deltaTime.
        m_currTime += Time.deltaTime * m_frameTime;

        for(int i = 0; i < m_targetList.Count; ++i)
        {
            var data = m_targetList[i];

            data._owner.transform.position = Util.Bezier3(data._startPos, data._centerPos, data._targetPos, m_currTime);
        }

        // Progress can overshoot 1, so each unit is snapped exactly onto its target before the
        // records are cleared.
        if(m_currTime >= 1.0f)
        {
            for(int i = 0; i < m_targetList.Count; ++i)
            {
                var data = m_targetList[i];

                data._owner.transform.position = data._targetPos;
            }

            SetEnd();
        }
    }
    public override void StartEffect()        
    {
        List<Unit> targetList = new List<Unit>();

        // Any Target value other than Defender or Attacker leaves the list empty.
        if(m_targetString == "Defender")
        {
            targetList = SkillManager.Instance.GetTargetList();
        }
        else if(m_targetString == "Attacker")
        {
            targetList.Add(SkillManager.Instance.m_attacker);
        }

        for(int i = 0; i < targetList.Count; ++i)
        {
            var info = new AirBoneInfo();
            info._owner = targetList[i];

            info._startPos = info._owner.pos;
            info._targetPos = info._owner.pos;

            // With equal start and target, the midpoint is the unit's own position and only the y
            // is replaced. Example: a unit standing at y 0 with Height 3 gets a center at y 3.
            info._centerPos = (info._startPos + info._targetPos) * 0.5f;
            info._centerPos.y = info._targetPos.y + m_height;

            info._owner.CancelCasting();

            m_targetList.Add(info);
        }

        // With no targets the flag keeps its prior value, which is true by default, so the event
        // reports as ended at once.
        if(m_targetList.Count != 0)
        {
            m_endSkillAttributeEffect = false;
        }
    }

    public override void SetEnd()
    {
        m_endSkillAttributeEffect = true;

        m_targetList.Clear();

        m_currTime = 0.0f;
    }
}
