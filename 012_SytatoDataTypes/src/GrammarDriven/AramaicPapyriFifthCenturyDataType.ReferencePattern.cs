/*
 * Holds the pattern that checks a dotted reference of one to five segments and captures each
 * segment by name.
 */
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed partial class AramaicPapyriFifthCenturyDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Each later segment may appear only after the one before it, and the first must be 0 to
		/// 83 or bi, so "12.b.o" matches but "84.1" does not.
		/// </summary>
		private static readonly Regex s_reAramaicPapyriFifthCenturyDataTypeReference = new Regex(
			@"^
			(?'segment1'(?:[0-9]|[1-7][0-9]|8[0-3]|bi))
				(\.(?'segment2'(?:[0-9]+|BDCF|(?i)[a-f]|bab))
					(\.(?'segment3'(?:[0-9]+|[or]))
						(\.(?'segment4'(?:[0-9]+|[or]|a?(?i)(?:AST|DAG)))
							(\.(?'segment5'[0-9]+)
							)?
						)?
					)?
				)?$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

	}
}
