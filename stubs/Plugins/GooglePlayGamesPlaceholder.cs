// Stand-in for the games-services namespace, which the project only names in a `using`.
namespace GooglePlayGames
{
	internal class GooglePlayGamesPlaceholder
	{
	}
}
