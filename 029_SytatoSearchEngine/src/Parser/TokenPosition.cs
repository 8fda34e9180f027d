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
		// The names GroupedQueryToken passes for the same positions.
		StartOfQuery = None,
		EndOfQuery = None,
		TouchesPreviousToken = Adjacent,
		SeperateFromPreviousToken = Present,
	}
}
