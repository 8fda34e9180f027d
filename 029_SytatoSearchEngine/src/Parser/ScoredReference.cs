/*
 * Pairs a parsed data type reference with its score; GetBestParsedReference keeps the highest
 * score.
 */
using Sytato.DataTypes;

namespace Sytato.SearchEngine.Parser
{
	internal sealed class ScoredReference
	{
		public DataTypeReference Reference
		{
			get;
			set;
		}

		public int Score
		{
			get;
			set;
		}
	}
}
