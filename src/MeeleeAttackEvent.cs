/*
 * Moves the attacker to the defender's tile and back. StartEffect fixes the start, the defender's
 * tile position, and their midpoint as the center. UpateFrame advances the outbound leg at the
 * Time rate and then the return leg at the ReturnTime rate. SetEnd resets the progress and the
 * phase flags.
 */
using UnityEngine;
using System.Xml;

public class MeeleeAttackEvent : BasicSkillEvent
{
    float m_attackFrameTime = 0f;
    float m_returnFrameTime = 0f;

    float m_currTime = 0f;

    bool m_startReturn = false;
    bool m_moveTarget = false;

    Unit m_owner;

    Vector3 m_startPos;
    Vector3 m_centerPos;
    Vector3 m_targetPos;

    public override void Init(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;

        foreach(XmlAttribute attribute in attributes)
        {
            switch(attribute.Name)
            {
                case "Time":
                {
                    float duration = float.Parse(attribute.Value);
                    // The rate is the reciprocal of the duration: Time 0.25 gives 4 per second.
                    m_attackFrameTime = 1.0f / duration;
                }
                break;

                case "ReturnTime":
                {
                    float duration = float.Parse(attribute.Value);
                    m_returnFrameTime = 1.0f / duration;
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

        if(m_moveTarget)
        {
            m_currTime += Time.deltaTime * m_attackFrameTime;

            m_owner.pos  = Util.Bezier3(m_startPos, m_centerPos, m_targetPos, m_currTime);

            if(m_currTime >= 1.0f)
            {
                m_owner.pos = m_targetPos;

                m_moveTarget = false;
			    // The return block below runs in this same frame, so the return leg already
			    // advances one step as the outbound leg finishes.
			    m_startReturn = true;

                // Progress restarts at 0 because both legs share m_currTime.
                m_currTime = 0.0f;
            }
        }

        if(m_startReturn)
        {
            m_currTime += Time.deltaTime * m_returnFrameTime;

            m_owner.pos  = Util.Bezier3(m_targetPos, m_centerPos, m_startPos, m_currTime);

            if(m_currTime >= 1.0f)
            {
                m_owner.pos = m_startPos;

                m_startReturn = false;
                
                SetEnd();
            }
        }
    }
    public override void StartEffect()
    {
        m_endSkillAttributeEffect = false;

        m_owner = SkillManager.Instance.m_attacker;
        m_startPos  = m_owner.pos;
        // The target is the defender's tile position, not the defender's own pos.
        m_targetPos = SkillManager.Instance.m_defender.GetCurrTile().pos;
        // The center is the plain midpoint, with no height added.
        m_centerPos = (m_startPos + m_targetPos) * 0.5f;

        m_moveTarget = true;
    }

    public override void SetEnd()
    {
        m_currTime = 0f;
        m_endSkillAttributeEffect = true;

        m_startReturn = false;
        m_moveTarget = false;
    }
}
