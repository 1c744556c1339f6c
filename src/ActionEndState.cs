/// <summary>
/// An empty unit state: entering, leaving and updating do nothing.
/// </summary>
public class ActionEndState : StateMachine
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
