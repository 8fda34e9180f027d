using System;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// A Media Equals Extension Query term models the "equals" clause from the term search syntax.  Since this query is specific to 
	/// the LorvinixMedia Search service, it is only usable for matching terms with a specific gist.  This means that no other type of
	/// term is supported - including quoted strings or phrases.
	/// </summary>
	internal sealed class MediaEqualsExtensionQueryTerm : ExtensionQueryTerm
	{
		/// <summary>
		/// Wraps the text as one exact, case-insensitive TextQueryTerm, so the equals clause
		/// matches the whole value and never part of it.
		/// </summary>
		private readonly QueryTerm m_term;

		public MediaEqualsExtensionQueryTerm(string text)
			: base("", text, null, null)
		{
			// Null and empty text are both rejected, so the term always holds at least one
			// character.
			if (text == null)
				throw new ArgumentNullException("text");
			if (text == "")
				throw new ArgumentException("text should not be an empty string", "text");
			m_term = new TextQueryTerm(text, null, TextMatch.Exact, CaseSensitivity.Insensitive, null, null, null);
		}

		public QueryTerm Term
		{
			get { return m_term; }
		}
	}
}
