/*
 * Declares the NumberStyle and ParseType enumerations, whose members take implicit values starting
 * at zero.
 */
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	public enum NumberStyle
	{
		None,
		Arabic,
		UpperRoman,
		LowerRoman,
		UpperLetter,
		LowerLetter,
		Other,
	}

	public enum ParseType
	{
		Parse,

		MultiParse,

		Detect,
	}
}
