using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed partial class BonaventureDataType : GrammarDrivenDataTypeBase
	{
		#region Constants

		/// <summary>
		/// The regular expression pattern for references to Bonaventure.
		/// </summary>
		private static readonly Regex s_bonaventureDataTypeReference = new Regex(@"^
			(?'segment1'[1-8])
			(\.(?'segment2'(?:pro|life|death|[1-9]\d*))
				(\.(?'segment3'(?:pro|\d+))
					(\.(?'segment4'\d+))?
				)?
			)?$",
			RegexOptions.ExplicitCapture |
			RegexOptions.IgnorePatternWhitespace |
			RegexOptions.CultureInvariant);

		#endregion
	}
}
