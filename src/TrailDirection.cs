/*
 * Animates one of the attacker's hand objects between two stored local transforms along a
 * timeline. Each instance keeps its key transform in m_targetObject. DirectionStart finds the
 * trail direction before this one in SkillDirectionManager's list and copies that direction's key
 * into m_prevObject. IsStart holds playback until that previous direction has ended, and
 * ProcessPlay interpolates the hand from the previous key to this key. The tool-scene methods
 * EditDirection and ShowInfo capture a key from the tool's attacker or apply a key to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailDirection : DirectionBasic
{
    /// <summary>
    /// Both helper objects are created when the instance is built and are destroyed only by
    /// Release.
    /// </summary>
    GameObject m_prevObject = new GameObject("TrailPrev");
    public GameObject m_targetObject = new GameObject("TrailTarget");

    float m_currTime;

    bool m_lHand;

    TrailDirection m_prevDirection = null;

    public GameObject m_handObject;

    public override void Release()
    {
        Object.Destroy(m_prevObject);

        Object.Destroy(m_targetObject);
    }
    public override void DirectionStart()
    {
        base.DirectionStart();

        SkillManager.Instance.m_attacker.SetTrail(m_lHand);

        if(m_lHand)
        {
            m_handObject = SkillManager.Instance.m_attacker.m_lHand;
        }
        else
        {
            m_handObject = SkillManager.Instance.m_attacker.m_rHand;
        }
        
        SetPrevDirection(null);

        List<DirectionBasic> tempList = SkillDirectionManager.Instance.m_directionList;

        bool isMy = false;
        // Walks the list backward, skipping entries after this one until this one is found. The
        // first trail entry before it, of either hand, then becomes the previous direction.
        for ( int directionArrayIter = tempList.Count - 1; directionArrayIter >= 0; directionArrayIter-- )
        {
            if(tempList[directionArrayIter].GetDirectionIndex() != DirectionIndex.LTrail && tempList[directionArrayIter].GetDirectionIndex() != DirectionIndex.RTrail ) continue;

            if(tempList[directionArrayIter] == this)
            {
                isMy = true;
                continue;
            }

            if(!isMy) continue;

            SetPrevDirection((TrailDirection)(tempList[directionArrayIter]));
            break;
        }

        m_currTime = 0f;
    }
    public override bool IsStart(float value)
    {
        // With no previous trail direction, playback may begin at once.
        if(m_prevDirection == null || m_prevDirection.IsEnd())
            return true;

        return false;
    }
    public void SetTrailDirection(bool lHand, GameObject targetTransform)
    {
        m_lHand = lHand;

        m_targetObject.transform.localPosition = targetTransform.transform.localPosition;
        m_targetObject.transform.localScale = targetTransform.transform.localScale;
        m_targetObject.transform.localRotation = targetTransform.transform.localRotation;
    }
    public override void EditDirection()
    {
        if(m_lHand)
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_lHand;
        }
        else
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_rHand;
        }
        // Captures the key time from the tool slider and the key transform from the hand's current
        // pose.
        m_value = SDToolControllerPanel.Instance.m_effectSlider.value;

        m_targetObject.transform.localPosition = m_handObject.transform.localPosition;
        m_targetObject.transform.localScale = m_handObject.transform.localScale;
        m_targetObject.transform.localRotation = m_handObject.transform.localRotation;
    }
    public void SetPrevDirection(TrailDirection direction)
    {
        m_prevDirection = direction;

        if(direction == null)
        {
            // Without a previous key, interpolation starts from the origin, with scale 0.1 and no
            // rotation.
            m_prevObject.transform.localPosition = Vector3.zero;
            m_prevObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            m_prevObject.transform.localRotation = Quaternion.identity;
            return;
        }

        m_prevDirection = direction;

        m_prevObject.transform.localPosition = direction.m_targetObject.transform.localPosition;
        m_prevObject.transform.localScale = direction.m_targetObject.transform.localScale;
        m_prevObject.transform.localRotation = direction.m_targetObject.transform.localRotation;
    }
    public override void ShowInfo()
    {
        if(m_lHand)
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_lHand;
        }
        else
        {
            m_handObject = SDToolScene.Instance.m_attacker.m_rHand;
        }
       
        m_handObject.transform.localPosition = m_targetObject.transform.localPosition;
        m_handObject.transform.localRotation = m_targetObject.transform.localRotation;
        m_handObject.transform.localScale = m_targetObject.transform.localScale;

        Debug.Log(string.Format("position : {0}", m_handObject.transform.localPosition));
        Debug.Log(string.Format("Rotate : {0}", m_handObject.transform.localRotation));
        Debug.Log(string.Format("Scale : {0}", m_handObject.transform.localScale));
    }
    public override void Play()
    {
        m_handObject.transform.localPosition = m_targetObject.transform.localPosition;
        m_handObject.transform.localRotation = m_targetObject.transform.localRotation;
        m_handObject.transform.localScale = m_targetObject.transform.localScale;
    }
    public override void ProcessPlay(float value)
    {
        // Time is measured from the previous direction's value. Example: a previous value of 0.2,
        // this value of 0.5 and a value of 0.35 give T = 0.15 / 0.3 = 0.5, halfway between the
        // keys. Without a previous direction, T is value / m_value.
        float durationTime = m_value;
        float currTime = value;
        if(m_prevDirection != null)
        {
            durationTime = m_value - m_prevDirection.GetValue();
            currTime -= m_prevDirection.GetValue();
        }

        float T = currTime/durationTime;
        
        m_currTime = T;

        // Only components that differ are driven, so an unchanged one keeps whatever the hand
        // already has. Vector3.Lerp and Quaternion.Lerp clamp T to the range 0 to 1, so values
        // before or after the window hold the end keys.
        if(m_prevObject.transform.localPosition != m_targetObject.transform.localPosition)
        {
            m_handObject.transform.localPosition = Vector3.Lerp(m_prevObject.transform.localPosition, m_targetObject.transform.localPosition, m_currTime);
        }
        if(m_prevObject.transform.localRotation != m_targetObject.transform.localRotation)
        {
            m_handObject.transform.localRotation = Quaternion.Lerp(m_prevObject.transform.localRotation, m_targetObject.transform.localRotation, m_currTime);
        }
        if(m_prevObject.transform.localScale != m_targetObject.transform.localScale)
        {
            m_handObject.transform.localScale = Vector3.Lerp(m_prevObject.transform.localScale, m_targetObject.transform.localScale, m_currTime);
        }

        if(m_end)        return;

        // Once value reaches this key's time, Play snaps the hand exactly onto the key, and m_end
        // stops this from repeating.
        if(value < m_value)      return;

        m_end = true;
        
        Play();
    }       
    public override void DirectionEnd()
    {
        Release();
    }
}
