// Stand-in for the game engine: the namespaces that the project names only in `using` lines.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser { }
}
