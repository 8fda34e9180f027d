namespace Sytato.SearchEngine.Parser
{
	/// <summary>
	/// Members are in alphabetical order, and the unary forms are kept apart from their binary
	/// counterparts.
	/// </summary>
	internal enum OperatorName
	{
		After,
		And,
		AndEquals,
		At,
		Before,
		Colon,
		Comma,
		Equal,
		GreaterThan,
		GreaterThanEqual,
		Intersects,
		LessThan,
		LessThanEqual,
		Near,
		NotEquals,
		Or,
		UnaryAt,
		UnaryMinus,
		UnaryPlus,
		Within,
		// An operator position with no operator word (a count and unit with no BEFORE or WITHIN).
		None,
		Unknown = None,
		// "@" as the text token names it: between two words (binary) or before one (unary).
		Phrase = At,
		Verse = UnaryAt,
	}
}
