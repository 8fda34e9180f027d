using System;

namespace Sytato.DataTypes
{
	/// <summary>
	/// The values to use when specifying a dates or a reference.
	/// </summary>
	[Sytato.Utility.ObjectiveCVisibleAttribute]
	[Flags]
	public enum DataTypeRenderStyle
	{
		/// <summary>
		/// Flag values, so styles can be combined, e.g. Short | Display = 12.
		/// </summary>
		None	= 0, // n/a
		Long	= 1, // large text representation. ex. "January 10 2010", "Luke 15:8-10"
		Medium	= 2, // medium sized text representation. ex. "24 Feb 2013", "Mark 9-12:7"
		Short	= 4, // small text representation. ex. "10 May 05", "IJn 1:2", "1Chr 3"
		// reference types
		Display	= 8, // The display verbiage. This should be the verbiage the user would use to reference the element            
	}
}
