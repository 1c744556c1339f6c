/*
 * Scales the background texture's width and height by the utility resolution factor on Awake,
 * unless the over-resolution check returns true.
 */
using UnityEngine;

public class BackgroundSprite : MonoBehaviour 
{
    public UITexture    m_background;

    void Awake()
    {
        if (Util.IsOverResoultion() == false)
        {
            float resoultionValue = Util.GetResolutionValue();
            m_background.width = (int)(m_background.width * resoultionValue);
            m_background.height = (int)(m_background.height * resoultionValue);
        }
    }
}
