/// <summary>
/// One entry of the turn queue: the unit and the button that shows it.
/// </summary>
public class TurnListInfo
{
	public Unit _unit;
	public TurnListButton _button;

	public bool dead
	{
		get { return _unit.IsCurrState(UnitState.DEAD); }
	}
}
