namespace Sytato.DigitalLibrary.Syntax
{
	/// <summary>
	/// The comparison a syntax feature makes against its values.
	/// </summary>
	public enum SyntaxFeatureOperator
	{
		Equals,
		NotEquals,
		LessThan,
		GreaterThan,
	}
}
