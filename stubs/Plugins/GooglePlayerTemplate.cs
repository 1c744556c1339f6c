// Stand-in for the sign-in plug-in: the signed-in player; the local player is the user running the game.
public class GooglePlayerTemplate
{
	public string playerId;
	public string name;

	public GooglePlayerTemplate(string playerId, string name)
	{
		this.playerId = playerId;
		this.name = name;
	}
}
