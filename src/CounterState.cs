/// <summary>
/// Runs a counterattack: Enter starts the skill against the unit on the skill tile and faces it,
/// and once the direction ends the attack closes and the unit goes to ACTION_END.
/// </summary>
public class CounterState : StateMachine
{
	public override void Enter ()
	{
		SkillManager.Instance.StartAttack (m_owner, m_owner._skillTile.GetUseUnit());
		m_owner.SetRotate (m_owner._skillTile.GetUseUnit().pos);
	}

	public override void Exit ()
	{
		m_owner._skillTile = null;
	}
	
	public override void UpdateFrame ()
	{
		if (false == SkillDirectionManager.Instance.IsEnd ())
		{
			return;
		}
		
		SkillManager.Instance.EndAttack();
		m_owner.SetState (UnitState.ACTION_END);
		m_owner.ResetTrail ();
	}
}
