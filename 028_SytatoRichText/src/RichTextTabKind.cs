using System;
using System.CodeDom.Compiler;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>Defines a tab kind.</summary>
	[GeneratedCode("Torbevex.RichTextCodeGen", "")]
	[ObjectiveCVisible]
	public enum RichTextTabKind
	{
		/// <summary>Left</summary>
		Left = 0,

		/// <summary>Center</summary>
		Center = 1,

		/// <summary>Right</summary>
		Right = 2,

		/// <summary>Decimal</summary>
		Decimal = 3,

		/// <summary>Synchronized</summary>
		Synchronized = 4,

		/// <summary>FlushRight</summary>
		FlushRight = 5,
	}
}
