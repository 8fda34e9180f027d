/*
 * Base for the tokens the tokenizer produces: each keeps the slice of the query it came from. The
 * parser runs ProcessAttributes before ConvertToExpression, so attributes saved through
 * SetAttributes are ready when expressions are built.
 */
using Sytato.Utility;
using Sytato.Globalization;

namespace Sytato.SearchEngine.Parser
{
	internal abstract class QueryToken
	{
		private StringSegment m_segQuery;
		private TermAttributes m_attributes;

		public abstract ProcessAttributesResult ProcessAttributes(TermAttributes taIn, out TermAttributes taOut);
		public abstract QueryExpression ConvertToExpression(TokenPosition posPrevious, TokenPosition posNext, Culture culture);

		protected QueryToken(StringSegment segQuery)
		{
			m_segQuery = segQuery;
		}

		public StringSegment QuerySegment
		{
			get
			{
				return m_segQuery;
			}
		}

		/// <summary>
		/// Defaults to true; the tokenizer takes the last token's value as its group's implied end.
		/// </summary>
		public virtual bool HasImpliedEnd
		{
			get
			{
				return true;
			}
		}

		public TermAttributes Attributes
		{
			get
			{
				return m_attributes;
			}
		}

		protected void SetAttributes(TermAttributes attributes)
		{
			m_attributes = attributes;
		}

	}
}
