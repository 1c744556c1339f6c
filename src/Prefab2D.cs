/*
 * Base for UI prefabs. At Start each one moves under an anchor, named by m_anchorName, found below
 * the UI root's Camera child. It keeps its local x and y but sets z to m_deapthZ and resets
 * rotation and scale.
 */
using UnityEngine;

public class Prefab2D : GuiPanel
{
    public Vector3 m_localPos = Vector3.zero;
    public float m_deapthZ = 0f;

    public string m_anchorName = "Center";

    public virtual void Start()
    {
        UIRoot ui_root = Util.GetUiRoot();
        Transform camTransform = ui_root.transform.FindChild("Camera");

        Transform parentAnchor = Util.GetTransformByName(camTransform, m_anchorName);
        if (parentAnchor == null)
        {
            Debug.Log(string.Format("{0} name Ancor 를 찾을수 없습니다.", m_anchorName));
        }

        m_localPos = transform.localPosition;
        m_localPos.z = m_deapthZ;

        transform.parent = parentAnchor.transform;
        transform.localPosition = m_localPos;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public virtual void Release()
    {
        Destroy(gameObject);
    }
}
