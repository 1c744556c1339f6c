/// <summary>
/// A unit state that does nothing on enter, exit or update.
/// </summary>
public class IdleState : StateMachine
{
	public override void Enter ()
	{
	}

	public override void Exit ()
	{
	}
	
	public override void UpdateFrame ()
	{
	}
}
