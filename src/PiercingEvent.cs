/*
 * Dashes the attacker through the defender to the tile behind it, or to the defender and back when
 * that tile cannot be used. StartEffect chooses the back tile and the path. UpateFrame plays the
 * outbound leg and, if m_return is set, the reverse leg. FinalSetting moves the attacker's tile
 * registration to the back tile after a pass-through.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class PiercingEvent : BasicSkillEvent
{
    /// <summary>
    /// Reset to false in each StartEffect and set to true when the back tile cannot be used.
    /// </summary>
    bool m_return;

    bool m_startReturn = false;
    bool m_moveTarget = false;
    
    Vector3 m_startPos;
    Vector3 m_centerPos;
    Vector3 m_targetPos;

    float m_currTime = 0f;
    float m_frameTime = 0f;

    Unit m_owner;
    Unit m_target;

    Tile m_defenderBackTile;

    List<Tile> m_nearTileList = new List<Tile>();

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
                    m_frameTime = 1.0f / duration;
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
            m_currTime += Time.deltaTime * m_frameTime;

            m_owner.pos  = Util.Bezier3(m_startPos, m_centerPos, m_targetPos, m_currTime);

            if(m_currTime >= 1.0f)
            {
                m_owner.pos = m_targetPos;

                m_moveTarget = false;

                m_currTime = 0.0f;

                // Without a return the event ends on arrival. Otherwise the return block below
                // starts in this same frame.
                if(!m_return)
                {
                    SetEnd();
                }
                else
                {
                    m_startReturn = true;
                }
            }
        }

        if(m_startReturn)
        {
            m_currTime += Time.deltaTime * m_frameTime;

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

        m_return = false;

        // Cleared so that a previous run's tile is not reused when no candidate matches.
        m_defenderBackTile = null;

        m_owner = SkillManager.Instance.m_attacker;
        m_target = SkillManager.Instance.m_defender;        

        Vector3 attackerPos = m_owner.pos;
        attackerPos.y = 0.0f;
        Vector3 targetPos   = m_target.GetCurrTile().pos;
        targetPos.y = 0.0f;	

        m_target.GetCurrTile().CollectNearTile(m_nearTileList, true);
                
        Vector3 dir1 = targetPos - attackerPos;
        dir1.Normalize();
           
        for ( int tileArrayIter = 0; tileArrayIter < m_nearTileList.Count; ++tileArrayIter )
        {
            Tile tile = m_nearTileList[tileArrayIter];

            Vector3 dir2 = tile.pos;
            dir2.y = 0f;

            // dir2 points from a neighbour to the defender. A tile directly beyond the defender,
            // as seen from the attacker, points back toward the attacker and gives about 180
            // degrees, inside the 160 to 200 window.
            dir2 = targetPos - dir2;
            dir2.Normalize();

            double degree =  Util.GetDegreeBetweenTwoVectors(dir1, dir2, false);

            if(degree > 200.0d )                                continue;
            if(degree < 160.0d )                                continue;

            // Walkability is checked after the angle. Unlike in the jumping event, the attacker's
            // own tile is not excluded.
            if(!tile.CheckEnableMoveMapType())                  continue;

            m_defenderBackTile = tile;	

            break;
        }

        m_startPos = m_owner.pos;

        // Any unit on the back tile, the attacker included, blocks the pass-through.
        if(m_defenderBackTile == null || m_defenderBackTile.GetUseUnit() != null || m_target.IsGigantic())
        {
            // Blocked case: the dash ends at the defender's own position and then returns.
            m_targetPos = m_target.pos;
            m_return = true;
        }
        else
        {
            m_targetPos = m_defenderBackTile.pos;            
        }

        m_centerPos = (m_startPos + m_targetPos) * 0.5f;

        m_moveTarget = true;
    }
    public override void SetEnd()
    {
        m_currTime = 0f;
        m_endSkillAttributeEffect = true;

        m_startReturn = false;
        m_moveTarget = false;

        m_nearTileList.Clear();
    }
    /// <summary>
    /// Uses m_defenderBackTile from StartEffect, which is non-null whenever m_return is false.
    /// </summary>
    public override void FinalSetting()
    {
        if(!m_return)
        {
            m_owner.GetCurrTile().UseTile(null);
            m_owner.SetCurrTile(m_defenderBackTile);

            m_defenderBackTile.UseTile(m_owner);
        }
    }
}
