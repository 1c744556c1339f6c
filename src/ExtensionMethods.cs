namespace Extensions
{
	/// <summary>
	/// Several files open this namespace; none of them calls into it.
	/// </summary>
	public static class ExtensionMethods
	{
	}
}
