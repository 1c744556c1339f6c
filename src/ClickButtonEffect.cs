/*
 * Places a highlight frame, four edge markers and an optional effect sprite over one of three
 * targets: a world tile, a label looked up by index, or a button looked up by index and array
 * position. The Set methods only record the target and toggle sprites; Update re-resolves the
 * position every frame, so the frame follows a moving target. None of the setters clears the other
 * targets, so a tile, once set, wins over a label, and a label wins over a button.
 */
using UnityEngine;

public class ClickButtonEffect : Prefab2D
{
    UnityEngine.Camera m_uiCamera;
    Tile m_targetTile;
    CustomLabel m_effectLabel;
    CustomButton m_effectButton;
    string m_buttonIndex;
    int m_arrayIndex;
    string m_labelIndex;
    public UISprite m_effect;
    public UISprite m_highlight;

    public UISprite m_left;
    public UISprite m_right;
    public UISprite m_top;
    public UISprite m_bottom;

    public override void Awake()
    {
        base.Awake();
        // Caches the camera named "Camera" under the UI root; Update needs it to map tile
        // positions into UI space.
        UIRoot root = Util.GetUiRoot();
        Transform transform = root.transform.FindChild("Camera");
        m_uiCamera = transform.GetComponent<UnityEngine.Camera>();
    }

    public void Update()
    {
        if (m_targetTile)
        {
            Vector3 targetPos = m_targetTile.pos;
            // Projects the tile through the main camera into 0..1 viewport coordinates, zeroes
            // depth, then unprojects through the UI camera so the effect sits over the tile on
            // screen.
            Vector3 temp = UnityEngine.Camera.main.WorldToViewportPoint(targetPos);
            temp.z = 0;
            Vector3 pos = m_uiCamera.ViewportToWorldPoint(temp);
            transform.position = pos;

            // The fixed 35-unit edge offsets are half of the 70-unit highlight size set below, so
            // the markers sit on its borders.
            m_top.transform.localPosition = new Vector3(0, 35, 0);
            m_left.transform.localPosition = new Vector3(-35, 0, 0);
            m_right.transform.localPosition = new Vector3(35, 0, 0);
            m_bottom.transform.localPosition = new Vector3(0, -35, 0);

            m_highlight.width = 70;
            m_highlight.height = 70;
        }
        else if (m_labelIndex != null)
        {
            // The label is looked up until found and then cached; while it is missing, each frame
            // logs and returns, retrying next frame without moving anything.
            if (m_effectLabel == null)
            {
                m_effectLabel = UIControllManager.Instance.GetCustomLabel(m_labelIndex);
                if (m_effectLabel == null)
                {
                    Debug.Log(string.Format("{0}m_effectLabel is not Found!!", m_labelIndex));
                    return;
                }
                // The pivot is copied once, at lookup, so the highlight anchors like the label
                // text and can sit at local zero.
                m_highlight.pivot = m_effectLabel.m_text.pivot;
                m_highlight.transform.localPosition = Vector3.zero;
            }

            Vector3 pos = m_effectLabel.transform.position;
            Vector2 localSize = m_effectLabel.m_text.localSize;

            m_highlight.width = m_effectLabel.m_text.width;
            m_highlight.height = m_effectLabel.m_text.height;

            transform.position = pos;
            // Markers sit at half the text's local size from the center, e.g. a 200 by 40 text
            // puts left and right at ±100 and top and bottom at ±20.
            m_top.transform.localPosition = new Vector3(0, localSize.y / 2, 0);
            m_left.transform.localPosition = new Vector3(-localSize.x / 2, 0, 0);
            m_right.transform.localPosition = new Vector3(localSize.x / 2, 0, 0);
            m_bottom.transform.localPosition = new Vector3(0, -localSize.y / 2, 0);
        }
        else
        {
            // Runs whenever neither a tile nor a label index is set, mirroring the label branch
            // with the button background for pivot and size.
            if (m_effectButton == null)
            {
                m_effectButton = UIControllManager.Instance.GetCustomButton(m_buttonIndex, m_arrayIndex);
                if (m_effectButton == null)
                {
                    Debug.Log(string.Format("{0}button is not Found!!", m_buttonIndex));
                    return;
                }
                m_highlight.pivot = m_effectButton.m_background.pivot;
                m_highlight.transform.localPosition = Vector3.zero;
            }

            Vector3 pos = m_effectButton.transform.position;
            Vector2 localSize = m_effectButton.m_background.localSize;

            m_highlight.width = m_effectButton.m_background.width;
            m_highlight.height = m_effectButton.m_background.height;

            transform.position = pos;
            m_top.transform.localPosition = new Vector3(0, localSize.y / 2, 0);
            m_left.transform.localPosition = new Vector3(-localSize.x / 2, 0, 0);
            m_right.transform.localPosition = new Vector3(localSize.x / 2, 0, 0);
            m_bottom.transform.localPosition = new Vector3(0, -localSize.y / 2, 0);
        }
    }

    public void SetButton(string index, int arrayIndex)
    {
        m_buttonIndex = index;
        m_arrayIndex = arrayIndex;
        // Both SetButton overloads show the effect sprite; SetHighlightButton and SetLabel show
        // only the highlight.
        m_effect.gameObject.SetActive(true);
        m_highlight.gameObject.SetActive(true);
    }

    public void SetHighlightButton(string index, int arrayIndex)
    {
        m_buttonIndex = index;
        m_arrayIndex = arrayIndex;
        m_effect.gameObject.SetActive(false);
        m_highlight.gameObject.SetActive(true);
    }

    public void SetLabel(string labelIndex)
    {
        m_labelIndex = labelIndex;
        m_effect.gameObject.SetActive(false);
        m_highlight.gameObject.SetActive(true);
    }

    public void SetButton(Tile targetTile)
    {
        m_targetTile = targetTile;
        m_effect.gameObject.SetActive(true);
        m_highlight.gameObject.SetActive(true);
        // A tile has no widget to copy a pivot from, so the highlight is centered on the projected
        // tile point.
        m_highlight.pivot = UIWidget.Pivot.Center;
        m_highlight.transform.localPosition = Vector3.zero;
    }
}
