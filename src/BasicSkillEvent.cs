/*
 * Base class for skill events, with empty virtual hooks. The end flag starts true, so an event
 * counts as ended until a subclass's StartEffect clears it.
 */
using System.Xml;
using UnityEngine;

public class BasicSkillEvent
{
    protected bool m_endSkillAttributeEffect = true;

    public virtual void Init(XmlNode node)
    {
    }

    public virtual void UpateFrame(float value)
    {
    }

    public virtual void StartEffect()
    {
    }
    public virtual bool IsEnd()
    {
        return m_endSkillAttributeEffect;
    }
    public virtual void SetAttackAni()
    {        
    }
    public virtual void SetHit()
    {     
    }
    public virtual void SetEnd()
    {        
    }
    public virtual void FinalSetting()
    {
    }
}
