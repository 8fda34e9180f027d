/*
 * Wraps a SyntaxQuery as a QueryBase with empty text, limited to the single resource the syntax
 * query names and to unfiltered references; it cannot be moved to another range, so
 * DuplicateForRange throws NotSupportedException.
 */
using System;
using Sytato.Utility;
using Sytato.DigitalLibrary.Syntax;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Searching
{
	public sealed class SyntaxDatabaseQuery : QueryBase
	{
		private readonly SyntaxQuery m_query;

		public SyntaxDatabaseQuery(SyntaxQuery query)
			: base("", new QueryRange(new SingleResourceRange(query.ResourceId), new UnfilteredReferenceRange()))
		{
			if (query == null) throw new ArgumentNullException("query");

			m_query = query;
		}

		public SyntaxQuery Query
		{
			get { return m_query; }
		}

		public override QueryBase DuplicateForRange(QueryRange range)
		{
			throw new NotSupportedException();
		}
	}
}
