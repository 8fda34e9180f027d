/*
 * Describes how the parser handles one data type. It gives that type's aliases for a culture, says
 * whether it can handle a reference, and parses references from text and renders them back to
 * text. ParseReference also returns a score through its out parameter.
 */
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.Globalization;

namespace Sytato.SearchEngine.Parser
{
	public interface ISearchDataTypeFormatInfo
	{
		DataType DataType { get; }

		IReadOnlyList<string> GetAliases(Culture culture);
		bool CanHandleReference(DataTypeReference reference);
		DataTypeReference ParseReference(string text, Culture culture, out int score);
		string RenderReference(DataTypeReference reference, Culture culture, DataTypeRenderStyle style);
	}
}
