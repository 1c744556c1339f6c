/*
 * Shows a floating damage or heal number that follows a unit on screen. Damage sets the owner,
 * finds the UI camera, picks which frame to show, sets the font and text, and schedules the
 * object's destruction after one second. Each frame, Update projects the owner's world position
 * through the main camera into viewport space and back out through the UI camera, so the label
 * tracks the unit. After a 0.3 second hold, the label drifts upward and fades. Update does nothing
 * until Damage has set an owner.
 */
using UnityEngine;
using UnityEngine.Events;

public class DamagePanel : Prefab2D
{
    // Private Fields
    private float m_elapsedTime = 0f;
    /// <summary>
    /// Upward offset added to the label's y, not z; it grows by 0.005 each frame once the hold has
    /// run out.
    /// </summary>
    private float m_marginZ = 0f;

    public UIFont m_damageFont = null;
    public UIFont m_healFont = null;
    public UIFont m_criticalFont = null;

    public UIPanel m_damagePanel = null;

    public UISprite m_criticalDamageFrame = null;
    public UISprite m_blockDamageFrame = null;
    public UISprite m_evadeDamageFrame = null;

    public UILabel m_damageLabel = null;

    private Camera m_uiCamera = null;
    private Unit m_owner = null;

    public void Update()
    {
        if (m_owner == null)
            return;

        // The drift and fade below are per frame, not scaled by time: from an alpha of 1, the
        // label reaches 0 after 34 frames, which is about 0.57 s at 60 fps.
        m_elapsedTime -= Time.deltaTime;
        if (m_elapsedTime <= 0f)
        {
            m_marginZ += 0.005f;
            m_damagePanel.alpha -= 0.03f;
        }

        Vector3 worldPos = m_owner.pos;
        Vector3 viewPos = Camera.main.WorldToViewportPoint(worldPos);
        // Discards the main camera's depth, so the point is placed at distance zero from the UI
        // camera rather than at the unit's depth.
        viewPos.z = 0f;
        Vector3 localPos = m_uiCamera.ViewportToWorldPoint(viewPos);
        localPos.y += m_marginZ;

        transform.position = localPos;

    }

    public void Damage(Unit owner, int damage)
    {
        m_owner = owner;

        UIRoot ui_root = Util.GetUiRoot();
        // The UI camera is found as a child named "Camera" under the UI root.
        Transform camTransform = ui_root.transform.FindChild("Camera");
        m_uiCamera = camTransform.GetComponent<Camera>();

        // A damage type with no case here leaves all three frames as they were.
        switch (owner._damageType)
        {
            case DamageType.None:
                {
                    m_criticalDamageFrame.gameObject.SetActive(false);
                    m_blockDamageFrame.gameObject.SetActive(false);
                    m_evadeDamageFrame.gameObject.SetActive(false);
                }
                break;
            case DamageType.Critical:
                {
                    m_criticalDamageFrame.gameObject.SetActive(true);
                    m_blockDamageFrame.gameObject.SetActive(false);
                    m_evadeDamageFrame.gameObject.SetActive(false);
                }
                break;
            case DamageType.Block:
                {
                    m_criticalDamageFrame.gameObject.SetActive(false);
                    m_blockDamageFrame.gameObject.SetActive(true);
                    m_evadeDamageFrame.gameObject.SetActive(false);
                }
                break;
            case DamageType.Evade:
                {
                    m_criticalDamageFrame.gameObject.SetActive(false);
                    m_blockDamageFrame.gameObject.SetActive(false);
                    m_evadeDamageFrame.gameObject.SetActive(true);
                }
                break;
        }

        // A damage of zero or less uses the heal font; the text keeps its sign, so -25 shows as
        // "-25".
        if (damage > 0)
        {
            m_damageLabel.bitmapFont = m_damageFont;
        }
        else
        {
            m_damageLabel.bitmapFont = m_healFont;
        }
        m_damageLabel.text = string.Format("{0}", damage);
        Destroy(this.gameObject, 1f);
        m_elapsedTime = 0.3f;
    }
}
