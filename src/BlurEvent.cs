/*
 * Waits for the number of seconds given by the Time attribute and then reports itself ended.
 * StartEffect arms it, and UpateFrame adds Time.deltaTime to a counter.
 */
using UnityEngine;
using System.Xml;

public class BlurEvent : BasicSkillEvent
{
    float m_time;
    float m_currTime;

    public override void Init(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;

        foreach(XmlAttribute attribute in attributes)
        {
            switch(attribute.Name)
            {
                case "Time":
                {
                    m_time    = float.Parse(attribute.Value);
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

        m_currTime += Time.deltaTime;

        // The counter is reset only here. It starts at zero on the next StartEffect only if the
        // previous run reached its end.
        if(m_currTime >= m_time)
        {
            m_currTime = 0.0f;
            m_endSkillAttributeEffect = true;
            return;
        }
    }    

    public override void StartEffect()
    {
        m_endSkillAttributeEffect = false;
    }
}
