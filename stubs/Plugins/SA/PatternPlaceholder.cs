// Stand-in for the plug-ins' common pattern namespace, which the project only names in a `using`.
namespace SA.Common.Pattern
{
	internal class PatternPlaceholder
	{
	}
}
