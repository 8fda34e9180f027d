/*
 * Wraps a single DataType for the search parser: each call fetches the data type's format info for
 * the given culture and passes parsing, rendering and alias lookup on to it.
 */
using Sytato.DataTypes;
using Sytato.Globalization;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	public sealed class SearchDataTypeFormatInfo : ISearchDataTypeFormatInfo
	{
		public SearchDataTypeFormatInfo( DataType dataType )
		{
			DataType = dataType;
		}

		public DataType DataType { get; }

		public IReadOnlyList<string> GetAliases( Culture culture )
		{
			var primaryAlias = DataType.GetFormatInfo( culture ).PrimaryAlias;

			// The culture's primary alias is taken out of the data type's alias list and put at
			// the front, so it comes first in the returned list.
			return DataType.Aliases.Except( primaryAlias ).Prepend( primaryAlias ).ToList();
		}

		public bool CanHandleReference( DataTypeReference reference )
		{
			return reference.DataType == DataType;
		}

		public DataTypeReference ParseReference( string text, Culture culture, out int score )
		{
			return DataType.GetFormatInfo( culture ).ParseReference( text, out score );
		}

		public string RenderReference( DataTypeReference reference, Culture culture, DataTypeRenderStyle style )
		{
			return DataType.GetFormatInfo( culture ).RenderReference( reference, style );
		}
	}
}
