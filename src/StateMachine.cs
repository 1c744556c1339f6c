/// <summary>
/// Base for unit states: Init binds a state index and the owning unit, and every hook (enter, exit,
/// updates, turn start, action messages) does nothing unless a subclass overrides it.
/// </summary>
public class StateMachine
{
	private UnitState m_stateIndex;
	
	protected Unit m_owner;
	
	public virtual void Init(UnitState stateIndex, Unit owner)
	{
		m_stateIndex = stateIndex;
		m_owner = owner;
	}

	public virtual void Enter()
	{

	}
	
	public virtual void Exit()
	{

	}
	
	public virtual void FixedUpdate()
	{

	}
	
	public virtual void UpdateFrame()
	{

	}	

	public virtual void AfterUpdateFrame()
	{

	}
	
	public virtual void StartTurn()
	{
		
	}
	
	public UnitState GetStateIndex()
	{
		return m_stateIndex;
	}

	public virtual void OccurEventActionMessage (ActionEventMessage msg, params object[] paramList)
	{ 
	}
}
