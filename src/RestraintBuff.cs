/*
 * Restraint debuff. It ties the owner to the caster, blocks the owner's actions and drains 5% of
 * the owner's max HP each turn. A line renderer is cloned and redrawn every frame from owner to
 * caster. The buff ends when the caster reports DeadEnd.
 */
using UnityEngine;

public class RestraintBuff : BuffEffectBase
{	
	private SkillLineRenderer m_lineRenderer;
	
	public override void Init(Unit owner, UnitStatus unitStat, Unit caster, BuffData buffData, int castSkillIndex, string skillName)
	{	
		base.Init(owner, unitStat, caster, buffData, castSkillIndex, skillName);		
		
		m_lineRenderer = ResourceManager.Instance.ClonePrefab("SkillLineRendererDefault").GetComponent<SkillLineRenderer>();
		m_lineRenderer.SetStart(m_owner.pos);
		// The owner's z position becomes the arc height above the line's end.
		m_lineRenderer.SetHeight(m_owner.pos.z);
		m_lineRenderer.SetWidth(0.3f, 0.1f);		
		m_lineRenderer.SetTexture("Dot1");
		// A speed of 0 makes SkillLineRenderer step its animation on every shown frame.
		m_lineRenderer.SetAniSpeed(0.0f);
		m_lineRenderer.SetTexNum(6, 1);
		// SetUvAnimation(1, 1) stores (1, 1), which selects the continuous scroll branch, so the
		// 6x1 tiling from SetTexNum stays in place.
		m_lineRenderer.SetUvAnimation(1, 1);		
		m_lineRenderer.Show(true);
		
		m_caster.SetRestraint(owner);
	}
		
	public override void EndBuff(bool purification)
	{
		base.EndBuff(purification);	
		
		if(m_lineRenderer)
			Destroy(m_lineRenderer.gameObject);
	}
		
	public override void StartTurn()
	{
		// Truncated to int. For example, max HP 1234 gives 61 damage.
		int damge = (int)(m_owner.unitStatus.GetStatusValue(StatusIndex.MaxHealthPoint) * 0.05f);		
		m_owner.SetDamage(damge, m_caster, true);
	}

	public override void UpdateFrame()
	{
		if(m_lineRenderer == null)
			return;
		
		// Both ends are refreshed each frame, so the line tracks moving units.
		m_lineRenderer.SetStart(m_owner.pos);
		m_lineRenderer.ProcessEnd(m_caster.pos);
	}
	
	public override bool IsEnabelAction()
	{
		return false;
	}
	
	public override bool IsRestraint()
	{
		return true;
	}
	
	public override void OccurEventActionMessage(ActionEventMessage msg, params object[] paramList)
	{
		if(msg != ActionEventMessage.DeadEnd)
			return;
				
		// paramList[0] must be a boxed int unit id, or the cast throws.
		int attackerId = (int)paramList[0];
		if(m_caster.id != attackerId)
			return;
						
		EndBuff(false);
		// Destroy from EndBuff takes effect only at the end of the frame, so this call still
		// reaches a live renderer.
		m_lineRenderer.Show(false);
	}
	
	public override string ExplainBuff()
	{	
		string explan = ScriptManager.Instance.GetText("RestraintBuffInfo", false);
		
		return explan;
	}											
}
