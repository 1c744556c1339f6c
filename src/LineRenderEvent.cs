/*
 * Draws one line from the attacker to each target for a fixed time. StartEffect clones a
 * SkillLineRenderer prefab per target and configures it from the attributes read in Init.
 * UpateFrame moves each line's end to its target's modelPos every frame. Once Time seconds pass,
 * it destroys every line and ends the event.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LineRenderEvent : BasicSkillEvent
{
    /// <summary>
    /// The UV animation and texture counts default to 1. Width, height and animation speed default
    /// to 0 when the node does not give them.
    /// </summary>
    float m_uvAnimationX = 1f;
    float m_uvAnimationY = 1f;

    float m_texNumX = 1f;
    float m_texNumY = 1f;

    List<LineRendererInfo> m_infoList = new List<LineRendererInfo>();

    string m_textureName;

    float m_height;
    float m_startWidth;
    float m_endWidth;
    float m_aniSpped;

    /// <summary>
    /// Duration in seconds from the Time attribute, compared against m_currTime.
    /// </summary>
    float m_elapsedTime;
    float m_currTime;

    Unit m_owner;

    public override void Init(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;

        foreach(XmlAttribute attribute in attributes)
        {
            switch(attribute.Name)
            {
                case "Time":
                {
                     m_elapsedTime = float.Parse(attribute.Value);
                }
                break;

                case "UVAnimationX":
                {
                     m_uvAnimationX = float.Parse(attribute.Value);
                }
                break;

                case "UVAnimationY":
                {
                     m_uvAnimationY = float.Parse(attribute.Value);
                }
                break;

                 case "TexNumX":
                {
                     m_texNumX = float.Parse(attribute.Value);
                }
                break;

                case "TexNumY":
                {
                     m_texNumY = float.Parse(attribute.Value);
                }
                break;

                case "StartWidth":
                {
                     m_startWidth = float.Parse(attribute.Value);
                }
                break;

                case "EndWidth":
                {
                     m_endWidth = float.Parse(attribute.Value);
                }
                break;

                case "TextureName":
                {
                     m_textureName = attribute.Value;
                }
                break;

                case "Height":
                {
                     m_height = float.Parse(attribute.Value);
                }
                break;

                case "AniSpeed":
                {
                     m_aniSpped = float.Parse(attribute.Value);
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

        // Counts plain seconds, unlike the movement events, which scale by a rate.
        m_currTime += Time.deltaTime;

        for(int i = 0; i < m_infoList.Count; ++i)
        {
            // The end is refreshed every frame so the line follows its target. The start is set
            // only once, in StartEffect.
            m_infoList[i]._line.ProcessEnd(m_infoList[i]._target.modelPos);
        }

        if(m_currTime >= m_elapsedTime)
        {
            m_endSkillAttributeEffect = true;

            for(int i = 0; i < m_infoList.Count; ++i)
            {
                // Destroys each cloned prefab's GameObject. The list is cleared afterwards so no
                // destroyed line is touched on a later frame.
                GameObject.Destroy(m_infoList[i]._line.gameObject);
            }
            
            m_infoList.Clear();
        }        
    }
    public override void StartEffect()        
    {
        m_currTime = 0f;
        m_endSkillAttributeEffect = false;

        m_owner = SkillManager.Instance.m_attacker;

        // An empty target list still runs the timer for the full time, with no lines drawn.
        List<Unit> targetList = SkillManager.Instance.GetTargetList();
        for(int i = 0; i < targetList.Count; ++i)
        {
            LineRendererInfo info;
            info = new LineRendererInfo();

            info._target = targetList[i];

            // Each target gets its own clone, and its start point is the attacker's modelPos at
            // this moment.
            info._line  = ResourceManager.Instance.ClonePrefab("SkillLineRenderer").GetComponent<SkillLineRenderer>();                
            info._line.SetStart(m_owner.modelPos);
            info._line.SetHeight(m_height);
            info._line.SetWidth(m_startWidth, m_endWidth);
            info._line.SetTexture(m_textureName);
            info._line.SetAniSpeed(m_aniSpped);
            info._line.SetTexNum(m_texNumX, m_texNumY);
            info._line.SetUvAnimation(m_uvAnimationX, m_uvAnimationY);
            info._line.Show(true);

            m_infoList.Add(info);
        }
    }
}
