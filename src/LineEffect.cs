/*
 * Draws a curved line with a scrolling texture from this object's position to a target point,
 * using an attack or heal texture picked from a skill. SetStart places the start, ProcessLine
 * rebuilds the curve toward a point, and Show toggles the line. While the line is shown, Update
 * scrolls its texture.
 */
using UnityEngine;


public class LineEffect : FFMonoBehaviour
{
    Texture m_attackTex = null;
    Texture m_healTexture = null;

    bool m_show = false;

    public LineRenderer m_lineRenderer;
    public GameObject m_endModel;

    Vector3 m_center;

    Vector2 m_lineTextureOffset = Vector2.zero;
    /// <summary>
    /// Curve resolution: Awake sizes the renderer to it, and ProcessLine writes exactly this many
    /// points.
    /// </summary>
    int m_numLineVertex = 25;

    public override void Awake()
    {
        base.Awake();
        
        m_lineRenderer.SetVertexCount(m_numLineVertex);
        m_lineRenderer.enabled = false;

        m_endModel.SetActive(false);

        // The starting offset is cached so scrolling starts from the material's own value.
        m_lineTextureOffset = m_lineRenderer.material.GetTextureOffset("_MainTex");

        // 기존 방식 로딩
        m_attackTex = (Texture)Resources.Load("Textures/World/AttackArrow", typeof(Texture));
        m_healTexture = (Texture)Resources.Load("Textures/World/HealArrow", typeof(Texture));
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (m_lineRenderer != null)
        {
            // The line renderer's whole object is destroyed along with this component.
            Destroy(m_lineRenderer.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_show == false)
            return;

        // The offset moves 2 units per second toward negative x.
        m_lineTextureOffset.x -= Time.deltaTime * 2.0f;
        m_lineRenderer.material.SetTextureOffset("_MainTex", m_lineTextureOffset);
    }

    public void SetStart(Vector3 pos)
    {
        transform.position = pos;
    }

    public void ProcessLine(Vector3 pos)
    {
        // The control point sits halfway along, raised 0.5 above the target's height.
        m_center = (transform.position + pos) * 0.5f;
        m_center.y = pos.y + 0.5f;

        float process = 0;
        Vector3 result = transform.position;
        for (int i = 0; i < m_numLineVertex; ++i)
        {
            // t is advanced before each sample, so vertex i sits at t=(i+1)/25: vertex 0 at 0.04
            // and vertex 24 at the target.
            process += 1.0f / m_numLineVertex;
            result = Util.Bezier3(transform.position, m_center, pos, process);
            m_lineRenderer.SetPosition(i, result);
        }
    }

    public void Show(bool show, SkillInfo skillInfo = null)
    {
        m_show = show;
        m_lineRenderer.enabled = show;
        if (show)
        {
            // Without skillInfo, the texture from the previous call is kept.
            if (skillInfo != null)
            {
                if (skillInfo.IsTargetIsEnemy() == true)
                {
                    m_lineRenderer.material.mainTexture = m_attackTex;
                }
                else
                {
                    m_lineRenderer.material.mainTexture = m_healTexture;
                }
            }
        }
    }
}
