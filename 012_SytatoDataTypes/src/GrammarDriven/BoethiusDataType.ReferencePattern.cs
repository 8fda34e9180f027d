using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven {
    public sealed partial class BoethiusDataType : GrammarDrivenDataTypeBase {
        #region Regex Pattern

        /// <summary>
        /// This is the master 'whole enchilada' pattern that matches a period separated, properly formatted reference.
        /// It naturally captures the 'segment1'-'segment5' groups.
        /// </summary>
        private static readonly Regex s_boethiusDataTypeReferencePattern = new Regex(
@"^
	(?'segment1'[12])
	(\.(?'segment2'[1-5])
		(\.(?'segment3'(pref|\d+))
			(\.
				(
					(?'segment4'\d+)
					|
					(?'segment4consolation'[mp])
					(\.(?'segment5'\d+))?
				)
			)?
		)?
	)?$",
                RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant
                );
        #endregion
    }
}
