namespace Sytato.SearchEngine.Parser
{
	/// <summary>
	/// None is the default, meaning no token was found.
	/// </summary>
	internal enum TokenPosition
	{
		None,
		Present,
		Adjacent,
	}
}
