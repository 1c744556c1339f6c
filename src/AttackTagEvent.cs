/*
 * Triggers the attacker's attack tag once. StartEffect captures the attacker and arms the event,
 * and the next UpateFrame calls StartAttackTag(null) and marks the event ended.
 */
using UnityEngine;
using System.Xml;

public class AttackTagEvent : BasicSkillEvent
{
    Unit m_owner;

    public override void Init(XmlNode node)
    {
        
    }

    public override void UpateFrame(float value)
    {
        if(m_endSkillAttributeEffect)
            return;

        m_owner.StartAttackTag(null);

        m_endSkillAttributeEffect = true;
    }

    public override void StartEffect()
    {
        m_endSkillAttributeEffect = false;
        m_owner = SkillManager.Instance.m_attacker;
    }
}
