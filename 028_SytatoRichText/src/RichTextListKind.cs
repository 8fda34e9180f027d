using System;
using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>Defines a list kind.</summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public enum RichTextListKind
	{
		/// <summary>Disc</summary>
		Disc = 0,

		/// <summary>Decimal</summary>
		Decimal = 1,

		/// <summary>Same as <see cref="Disc"/>.</summary>
		Unordered = Disc,

		/// <summary>Same as <see cref="Disc"/>.</summary>
		Bulleted = Disc,

		/// <summary>Same as <see cref="Decimal"/>.</summary>
		Ordered = Decimal,

		/// <summary>Same as <see cref="Decimal"/>.</summary>
		Numbered = Decimal,
	}
}
